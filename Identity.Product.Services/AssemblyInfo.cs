// The tests drive the internal rules (key masking, key polling, snapshots) directly.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]
