// Stand-in build helper: reads the DllImport attributes of System.Data.SQLite.dll and writes an
// assembly file with one trampoline per hashed SQLite.Interop entry point, jumping to the
// function named like the managed method (libsqlite3's, or interop.c's).
// Usage: mono gen.exe System.Data.SQLite.dll aarch64|x86_64 > trampolines.S
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

class TrampolineGenerator
{
    static void Main(string[] args)
    {
        Assembly assembly = Assembly.LoadFrom(args[0]);
        bool arm = args[1] == "aarch64";
        Type[] types;
        try { types = assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        Console.WriteLine(".text");
        var written = new System.Collections.Generic.HashSet<string>();
        foreach (MethodInfo method in types.SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            DllImportAttribute import = method.GetCustomAttribute<DllImportAttribute>();
            if (import == null || import.Value != "SQLite.Interop.dll" || import.EntryPoint == method.Name || !written.Add(import.EntryPoint)) continue;
            Console.WriteLine(".globl {0}", import.EntryPoint);
            Console.WriteLine(".type {0}, %function", import.EntryPoint);
            Console.WriteLine("{0}:", import.EntryPoint);
            Console.WriteLine(arm ? "    b {0}" : "    jmp {0}@PLT", method.Name);
        }
        Console.WriteLine(".section .note.GNU-stack,\"\",%progbits");
    }
}
