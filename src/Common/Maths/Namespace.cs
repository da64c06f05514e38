// The namespace Common.Maths is imported by files that use none of its types.
namespace Common.Maths
{
}
