using System.Runtime.CompilerServices;

// The tests call the widgets' calculations on data they build themselves.
[assembly: InternalsVisibleTo("TELTATRA.ControlCenter.Tests")]
