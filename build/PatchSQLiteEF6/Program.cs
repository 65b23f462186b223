// Build tooling for served packages, not part of the plug-in: System.Data.SQLite.EF6 1.0.115.5 (the only EF6
// provider for SQLite served here) is rewritten so that it runs against System.Data.SQLite 2.0.4:
// - its call of SQLiteConnection.ParseConnectionString(string, bool, bool) goes to the 4-argument overload that
//   2.0.4 has instead (last argument, strict, = false);
// - its insert/update SQL calls last_rows_affected(), which only the old interop library had; SQLite's changes()
//   gives the same count;
// - its reference to System.Data.SQLite 1.0.115.5 points at 2.0.4.0.
// Usage: PatchSQLiteEF6 <System.Data.SQLite.EF6.dll in> <System.Data.SQLite.dll 2.0.4> <out>
using Mono.Cecil;
using Mono.Cecil.Cil;

var resolver = new DefaultAssemblyResolver();
resolver.AddSearchDirectory(Path.GetDirectoryName(Path.GetFullPath(args[1])));
var ef6 = ModuleDefinition.ReadModule(args[0], new ReaderParameters { AssemblyResolver = resolver });
var sqlite = ModuleDefinition.ReadModule(args[1]);
var parse4 = sqlite.GetType("System.Data.SQLite.SQLiteConnection").Methods.Single(m => m.Name == "ParseConnectionString"
    && m.Parameters.Count == 4 && m.Parameters[0].ParameterType.FullName == "System.String");
foreach (var r in ef6.AssemblyReferences.Where(r => r.Name == "System.Data.SQLite"))
    r.Version = sqlite.Assembly.Name.Version;
foreach (var method in ef6.Types.SelectMany(t => t.Methods).Where(m => m.HasBody))
{
    var il = method.Body.GetILProcessor();
    foreach (var i in method.Body.Instructions.ToList())
    {
        if (i.Operand is MethodReference mr && mr.Name == "ParseConnectionString" && mr.Parameters.Count == 3
            && mr.Parameters[0].ParameterType.FullName == "System.String")
        {
            il.InsertBefore(i, il.Create(OpCodes.Ldc_I4_0));
            i.Operand = ef6.ImportReference(parse4);
        }
        if (i.Operand is string s && s.Contains("last_rows_affected()"))
            i.Operand = s.Replace("last_rows_affected()", "changes()");
    }
}

ef6.Attributes &= ~ModuleAttributes.StrongNameSigned;
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[2])));
ef6.Write(args[2]);
