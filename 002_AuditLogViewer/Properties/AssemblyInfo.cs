using System.Runtime.CompilerServices;

// The test project reaches the persistence classes, which are internal.
[assembly: InternalsVisibleTo("Tests")]
