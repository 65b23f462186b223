// Build tooling for served packages, not part of the plug-in: System.Data.SQLite.EF6 1.0.115.5 (the only EF6
// provider for SQLite served here) is rewritten so that it runs against System.Data.SQLite 2.0.4:
// - its call of SQLiteConnection.ParseConnectionString(string, bool, bool) goes to the 4-argument overload that
//   2.0.4 has instead (last argument, strict, = false);
// - its insert/update SQL calls last_rows_affected(), which only the old interop library had; SQLite's changes()
//   gives the same count;
// - its reference to System.Data.SQLite 1.0.115.5 points at 2.0.4.0;
// - its SQL drops every CAST, so a number cast to a string (x.ToString() in a query) comes back as a number and EF
//   refuses it; a cast to a string is written CAST(x AS TEXT).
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

// SqlGenerator.Visit(DbCastExpression) is written anew: builder, ["CAST(" when to a string], the argument, [" AS TEXT)"].
var castVisit = ef6.GetType("System.Data.SQLite.EF6.SqlGenerator").Methods.Single(m => m.Name == "Visit"
    && m.Parameters[0].ParameterType.Name == "DbCastExpression");
var body = castVisit.Body;
var calls = body.Instructions.Where(i => i.Operand is MethodReference).ToDictionary(i => ((MethodReference)i.Operand).Name, i => i.Operand);
var resultType = ef6.GetTypes().SelectMany(t => t.Methods).Where(m => m.HasBody).SelectMany(m => m.Body.Instructions)
    .Select(i => i.Operand).OfType<MethodReference>().First(m => m.Name == "get_ResultType" && m.DeclaringType.Name == "DbExpression");
var tryKind = ef6.GetType("System.Data.SQLite.EF6.MetadataHelpers").Methods.Single(m => m.Name == "TryGetPrimitiveTypeKind" && m.Parameters.Count == 2);
var builder = new VariableDefinition(((MethodReference)calls[".ctor"]).DeclaringType);
var kind = new VariableDefinition(((ByReferenceType)tryKind.Parameters[1].ParameterType).ElementType);
var isText = new VariableDefinition(ef6.TypeSystem.Boolean);
body.Instructions.Clear(); body.Variables.Clear();
foreach (var v in new[] { builder, kind, isText }) body.Variables.Add(v);
body.InitLocals = true;
var cil = body.GetILProcessor();
var argument = cil.Create(OpCodes.Ldloc, builder); var result = cil.Create(OpCodes.Ldloc, builder);
cil.Append(cil.Create(OpCodes.Newobj, (MethodReference)calls[".ctor"])); cil.Append(cil.Create(OpCodes.Stloc, builder));
cil.Append(cil.Create(OpCodes.Ldarg_1)); cil.Append(cil.Create(OpCodes.Callvirt, resultType));
cil.Append(cil.Create(OpCodes.Ldloca, kind)); cil.Append(cil.Create(OpCodes.Call, tryKind)); cil.Append(cil.Create(OpCodes.Pop));
cil.Append(cil.Create(OpCodes.Ldloc, kind)); cil.Append(cil.Create(OpCodes.Ldc_I4, 12)); // PrimitiveTypeKind.String
cil.Append(cil.Create(OpCodes.Ceq)); cil.Append(cil.Create(OpCodes.Stloc, isText));
void AppendIfText(string text, Instruction next)
{
    cil.Append(cil.Create(OpCodes.Ldloc, isText)); cil.Append(cil.Create(OpCodes.Brfalse, next));
    cil.Append(cil.Create(OpCodes.Ldloc, builder)); cil.Append(cil.Create(OpCodes.Ldstr, text));
    cil.Append(cil.Create(OpCodes.Callvirt, (MethodReference)calls["Append"]));
}
AppendIfText("CAST(", argument);
cil.Append(argument); cil.Append(cil.Create(OpCodes.Ldarg_1)); cil.Append(cil.Create(OpCodes.Callvirt, (MethodReference)calls["get_Argument"]));
cil.Append(cil.Create(OpCodes.Ldarg_0)); cil.Append(cil.Create(OpCodes.Callvirt, (MethodReference)calls["Accept"]));
cil.Append(cil.Create(OpCodes.Callvirt, (MethodReference)calls["Append"]));
AppendIfText(" AS TEXT)", result);
cil.Append(result); cil.Append(cil.Create(OpCodes.Ret));

ef6.Attributes &= ~ModuleAttributes.StrongNameSigned;
Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(args[2])));
ef6.Write(args[2]);
