// The tests reach Core, the menu and the generators, which the add-in keeps internal.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("LanmeNo.Tests")]
