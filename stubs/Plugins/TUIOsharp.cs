/*
 * Stand-in for TUIOsharp: the scripts only import its namespaces, so they are empty here.
 */
namespace TUIOsharp { internal static class Namespace { } }
namespace TUIOsharp.Entities { internal static class Namespace { } }
namespace TUIOsharp.DataProcessors { internal static class Namespace { } }
