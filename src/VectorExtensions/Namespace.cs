// The namespace VectorExtensions is imported by files that use none of its types.
namespace VectorExtensions
{
}
