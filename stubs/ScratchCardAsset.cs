// Stand-in for the ScratchCardAsset package: src/UIManager.cs imports its namespace and uses nothing from it.
namespace ScratchCardAsset
{
}
