// The namespace Visual.Inventory is imported by files that use none of its types.
namespace Visual.Inventory
{
}
