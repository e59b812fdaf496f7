using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("RenneZa.Controls.Tests")]
