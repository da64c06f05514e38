// The namespace Visual.Inventory is imported by first-commit files, though none of its types is used there.
namespace Visual.Inventory
{
}
