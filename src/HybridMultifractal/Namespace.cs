// The namespace HybridMultifractal is imported by first-commit files, though none of its types is used there.
namespace HybridMultifractal
{
}
