// Test-only stand-in for WPF (PresentationFramework) under Mono: carries the identity the program was compiled against.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]
