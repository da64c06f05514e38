// The namespace Common.Waterfall is imported by files that use none of its types.
namespace Common.Waterfall
{
}
