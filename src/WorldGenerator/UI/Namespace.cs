// The namespace WorldGenerator.UI is imported by files that use none of its types.
namespace WorldGenerator.UI
{
}
