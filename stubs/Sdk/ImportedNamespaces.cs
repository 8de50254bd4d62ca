// Stands in for outside libraries whose namespaces src only imports (a `using` line) and takes no type
// from: SimpleJson, Sunny, SysUtils, GLinkModule (Naver GLink), CafeModule (Naver cafe),
// CodeStage.AntiCheat.ObscuredTypes (Anti-Cheat Toolkit). A namespace exists in C# only if it holds a
// type, so each holds one empty placeholder. They are public because a project reference compiles
// against the reference assembly, which leaves internal types (and so the namespace) out.

namespace SimpleJson
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class SimpleJsonNamespace
	{
	}
}

namespace Sunny
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class SunnyNamespace
	{
	}
}

namespace SysUtils
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class SysUtilsNamespace
	{
	}
}

namespace GLinkModule
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class GLinkModuleNamespace
	{
	}
}

namespace CafeModule
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class CafeModuleNamespace
	{
	}
}

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>Placeholder so the namespace exists; src uses no type from it.</summary>
	public static class ObscuredTypesNamespace
	{
	}
}
