// The namespace UnityExtensions is imported by files that use none of its types.
namespace UnityExtensions
{
}
