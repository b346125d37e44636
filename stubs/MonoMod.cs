// Stand-in for MonoMod: HookGen's hook chains (On.*, IL.*) and MonoMod.Cil's ILContext/ILCursor, written for this project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Mono.Cecil.Rocks;
using Mono.Collections.Generic;
using MonoMod.Cil;
using SRE = System.Reflection.Emit;

namespace MonoMod.RuntimeDetour
{
    public class HookChain<THook, TOrig> where THook : Delegate where TOrig : Delegate
    {
        public TOrig Run;
        private TOrig body;
        private List<THook> hooks = new List<THook>();

        public HookChain(TOrig body)
        {
            this.body = body;
            Run = body;
        }

        // The body named is an instance method of orig's first parameter's type, called open on it.
        public HookChain(string body) : this((TOrig)Delegate.CreateDelegate(typeof(TOrig), typeof(TOrig).GetMethod("Invoke").GetParameters()[0].ParameterType.GetMethod(body, BindingFlags.Instance | BindingFlags.NonPublic)))
        {
        }

        public void Add(THook hook)
        {
            hooks.Add(hook);
            Rebuild();
        }

        private void Rebuild()
        {
            // Each hook wraps the chain built so far, so the last one added runs first.
            TOrig inner = body;
            ParameterInfo[] ps = typeof(TOrig).GetMethod("Invoke").GetParameters();
            foreach (THook hook in hooks)
            {
                ParameterExpression[] args = ps.Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
                Expression call = Expression.Invoke(Expression.Constant(hook, typeof(THook)),
                    args.Prepend<Expression>(Expression.Constant(inner, typeof(TOrig))));
                inner = Expression.Lambda<TOrig>(call, args).Compile();
            }
            Run = inner;
        }
    }

    /// <summary>
    /// Manipulators here work on a fresh Cecil copy of the method, which is compiled into a
    /// separate DynamicMethod and stored in Compiled. MonoMod's ILHook changes the original method
    /// itself, so callers here must check Compiled to pick up the patch.
    /// </summary>
    public class ILHook<TBody> where TBody : Delegate
    {
        public TBody Compiled;
        private Type type;
        private string methodName;
        private List<ILContext.Manipulator> manipulators = new List<ILContext.Manipulator>();

        public ILHook(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void Add(ILContext.Manipulator m)
        {
            manipulators.Add(m);
            Apply();
        }

        private void Apply()
        {
            ILContext il = new ILContext(ILHookCompiler.Read(type, methodName));
            foreach (ILContext.Manipulator m in manipulators)
            {
                m(il);
            }
            Compiled = (TBody)ILHookCompiler.Compile(il, type, typeof(TBody));
        }
    }

    internal static class ILHookCompiler
    {
        private static Dictionary<string, ModuleDefinition> modules = new Dictionary<string, ModuleDefinition>();
        private static Dictionary<short, SRE.OpCode> opcodes = typeof(SRE.OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => (SRE.OpCode)f.GetValue(null)).ToDictionary(o => o.Value);

        public static MethodDefinition Read(Type type, string name)
        {
            string path = type.Assembly.Location;
            if (!modules.TryGetValue(path, out ModuleDefinition module))
            {
                modules[path] = module = AssemblyDefinition.ReadAssembly(path).MainModule;
            }
            MethodDefinition method = module.GetType(type.FullName.Replace('+', '/')).Methods.Single(m => m.Name == name);
            // Drop any earlier, manipulated body so Cecil reads it again.
            method.Body = null;
            method.Body.SimplifyMacros();
            return method;
        }

        public static Delegate Compile(ILContext il, Type type, Type delegateType)
        {
            Module module = type.Module;
            MethodInfo orig = (MethodInfo)module.ResolveMethod(il.Method.MetadataToken.ToInt32());
            int argShift = orig.IsStatic ? 0 : 1;
            IEnumerable<Type> ps = orig.GetParameters().Select(p => p.ParameterType);
            if (!orig.IsStatic)
            {
                ps = ps.Prepend(type);
            }
            SRE.DynamicMethod dm = new SRE.DynamicMethod(orig.Name, orig.ReturnType, ps.ToArray(), type, true);
            SRE.ILGenerator gen = dm.GetILGenerator();
            List<SRE.LocalBuilder> locals = orig.GetMethodBody().LocalVariables.Select(v => gen.DeclareLocal(v.LocalType, v.IsPinned)).ToList();
            Dictionary<Instruction, SRE.Label> labels = il.Instrs.ToDictionary(i => i, i => gen.DefineLabel());
            foreach (Instruction ins in il.Instrs)
            {
                gen.MarkLabel(labels[ins]);
                SRE.OpCode op = opcodes[ins.OpCode.Value];
                switch (ins.Operand)
                {
                    case null: gen.Emit(op); break;
                    case int v: gen.Emit(op, v); break;
                    case float v: gen.Emit(op, v); break;
                    case Instruction v: gen.Emit(op, labels[v]); break;
                    case VariableDefinition v: gen.Emit(op, locals[v.Index]); break;
                    case ParameterDefinition v: gen.Emit(op, (short)(v.Index + argShift)); break;
                    case MemberReference v:
                        switch (il.Imported.TryGetValue(v, out MemberInfo mine) ? mine : module.ResolveMember(v.MetadataToken.ToInt32()))
                        {
                            case ConstructorInfo c: gen.Emit(op, c); break;
                            case MethodInfo m: gen.Emit(op, m); break;
                            case FieldInfo f: gen.Emit(op, f); break;
                            case Type t: gen.Emit(op, t); break;
                        }
                        break;
                }
            }
            return dm.CreateDelegate(delegateType);
        }
    }
}

namespace MonoMod.Cil
{
    public enum MoveType { Before, After }

    public class ILContext
    {
        public delegate void Manipulator(ILContext il);

        public MethodDefinition Method;
        public ILProcessor IL;
        public Collection<Instruction> Instrs;
        // References created by EmitDelegate, mapped to their reflected members.
        public Dictionary<MemberReference, MemberInfo> Imported = new Dictionary<MemberReference, MemberInfo>();

        public ILContext(MethodDefinition method)
        {
            Method = method;
            IL = method.Body.GetILProcessor();
            Instrs = method.Body.Instructions;
        }
    }

    public class ILCursor
    {
        private static List<Delegate> delegates = new List<Delegate>();
        private ILContext context;
        private int index;

        public ILCursor(ILContext il)
        {
            context = il;
        }

        public bool TryGotoNext(MoveType moveType, params Func<Instruction, bool>[] predicates)
        {
            Collection<Instruction> instrs = context.Instrs;
            for (int i = index; i + predicates.Length <= instrs.Count; i++)
            {
                if (Enumerable.Range(0, predicates.Length).All(k => predicates[k](instrs[i + k])))
                {
                    index = moveType == MoveType.After ? i + predicates.Length : i;
                    return true;
                }
            }
            return false;
        }

        public void Emit(OpCode opcode)
        {
            Insert(context.IL.Create(opcode));
        }

        public void EmitDelegate<T>(T del) where T : Delegate
        {
            int id = delegates.Count;
            delegates.Add(del);
            Type[] args = typeof(T).GetGenericArguments();
            // Only Func delegates of one or two arguments can be emitted: two generic arguments
            // pick Invoke1 and any other count picks Invoke2. MonoMod's EmitDelegate also takes
            // Action and other delegate shapes.
            string name = args.Length == 2 ? nameof(Invoke1) : nameof(Invoke2);
            MethodInfo invoker = typeof(ILCursor).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(args);
            MethodReference reference = context.Method.Module.ImportReference(invoker);
            context.Imported[reference] = invoker;
            Insert(context.IL.Create(OpCodes.Ldc_I4, id));
            Insert(context.IL.Create(OpCodes.Call, reference));
        }

        private void Insert(Instruction ins)
        {
            context.Instrs.Insert(index++, ins);
        }

        private static TResult Invoke1<T1, TResult>(T1 a, int id)
        {
            return ((Func<T1, TResult>)delegates[id])(a);
        }

        private static TResult Invoke2<T1, T2, TResult>(T1 a, T2 b, int id)
        {
            return ((Func<T1, T2, TResult>)delegates[id])(a, b);
        }
    }

    public static class ILPatternMatchingExt
    {
        public static bool Match(this Instruction i, OpCode opcode)
        {
            return i.OpCode == opcode;
        }

        public static bool MatchLdarg(this Instruction i, int index)
        {
            // Only the long ldarg form matches, whereas MonoMod also matches ldarg.0 to ldarg.3
            // and ldarg.s. Bodies read here have been through SimplifyMacros, which rewrites the
            // short forms into the long one.
            return i.OpCode == OpCodes.Ldarg && i.Operand is ParameterDefinition p
                && p.Index + (p.Method.HasThis ? 1 : 0) == index;
        }

        public static bool MatchIsinst(this Instruction i, Type type)
        {
            return i.OpCode == OpCodes.Isinst && i.Operand is TypeReference t && t.FullName.Replace('/', '+') == type.FullName;
        }

        public static bool MatchLdfld<T>(this Instruction i, string name)
        {
            return MatchMember<T>(i, OpCodes.Ldfld, name);
        }

        public static bool MatchLdsfld<T>(this Instruction i, string name)
        {
            return MatchMember<T>(i, OpCodes.Ldsfld, name);
        }

        public static bool MatchCallvirt<T>(this Instruction i, string name)
        {
            return MatchMember<T>(i, OpCodes.Callvirt, name);
        }

        private static bool MatchMember<T>(Instruction i, OpCode opcode, string name)
        {
            return i.OpCode == opcode && i.Operand is MemberReference m && m.Name == name
                && m.DeclaringType.FullName.Replace('/', '+') == typeof(T).FullName;
        }
    }
}
