using System.Windows;

// The default styles of this library's controls are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

// The library's version is the program's, which FileAssociations reads.
[assembly: System.Reflection.AssemblyVersion(SnagitVersionConstants.CurrVersion)]

// The tests drive the internal services (installer, readers, resolver) directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
