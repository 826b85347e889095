[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Welsavex.Tests")]
