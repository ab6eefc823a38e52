using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does (host/Program) in its own load context, so every run has fresh
/// engine and game statics, its own save folder and the stand-in server on a free port.
/// </summary>
public sealed class GameRun : IDisposable
{
    sealed class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return name.Name is "Host" or "Game" or "Stubs" ? LoadFromAssemblyPath(file) : null;
        }
    }

    readonly Context context = new Context();
    readonly Type program;
    public readonly string SaveDir;

    /// <param name="beforeStart">runs once this run's assemblies are loaded, before the scene is built</param>
    public GameRun(string saveDir = null, string configJson = null, Action<GameRun> beforeStart = null)
    {
        SaveDir = saveDir ?? Directory.CreateTempSubdirectory("game-save").FullName;
        program = context.LoadFromAssemblyName(new AssemblyName("Host")).GetType("Program");
        context.LoadFromAssemblyName(new AssemblyName("Game"));
        context.LoadFromAssemblyName(new AssemblyName("Stubs"));
        string json = "{\"PathIPAuth\":\"http://127.0.0.1:0\"}";
        if (configJson != null)
        {
            var merged = Newtonsoft.Json.Linq.JObject.Parse(json);
            merged.Merge(Newtonsoft.Json.Linq.JObject.Parse(configJson));
            json = merged.ToString();
        }
        beforeStart?.Invoke(this);
        Call(() => program.GetMethod("Start").Invoke(null, new object[] { SaveDir, json }));
    }

    /// <summary>Runs typed commands and returns what the game printed meanwhile.</summary>
    public string Do(params string[] commands)
    {
        return Call(() =>
        {
            foreach (string c in commands)
            {
                program.GetMethod("Command").Invoke(null, new object[] { c });
            }
        });
    }

    /// <summary>A type of this run's game or engine, by full name.</summary>
    public Type Type(string name)
    {
        foreach (var a in context.Assemblies)
        {
            var t = a.GetType(name);
            if (t != null)
            {
                return t;
            }
        }
        throw new ArgumentException(name);
    }

    public object Static(string type, string member)
    {
        var t = Type(type);
        const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy;
        return (object)t.GetProperty(member, flags)?.GetValue(null) ?? t.GetField(member, flags).GetValue(null);
    }

    public const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>A field or property of an object, by a dotted path such as "transform.localScale.x".</summary>
    public static object Get(object o, string path)
    {
        foreach (string m in path.Split('.'))
        {
            var t = o.GetType();
            while (t.GetField(m, Members) == null && t.GetProperty(m, Members) == null) t = t.BaseType;
            o = t.GetField(m, Members) is FieldInfo f ? f.GetValue(o) : t.GetProperty(m, Members).GetValue(o);
        }
        return o;
    }

    public static float F(object o, string path) => Convert.ToSingle(Get(o, path));

    /// <summary>The first active object of a game or engine type in this run.</summary>
    public static object Find(GameRun run, string type) => run.Type("UnityEngine.Object").GetMethod("FindObjectOfType", System.Type.EmptyTypes)
        .MakeGenericMethod(run.Type(type)).Invoke(null, null);

    string Call(Action action)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        catch (TargetInvocationException e)
        {
            throw new Exception(output.ToString(), e.InnerException);
        }
        finally
        {
            Console.SetOut(old);
        }
        return output.ToString();
    }

    public void Dispose()
    {
        Call(() => program.GetMethod("Stop").Invoke(null, null));
        context.Unload();
    }
}
