// The namespace HybridMultifractal is imported by files that use none of its types.
namespace HybridMultifractal
{
}
