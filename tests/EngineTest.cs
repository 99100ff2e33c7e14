using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the stand-in engine is static, so each test starts from a reset engine
/// with its own save folder.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Scripts that keep their handlers in static delegates for the whole run of the game (the
    /// game builds them once); each test starts them again from no handler.
    /// </summary>
    private static readonly Type[] staticHandlerHolders =
    {
        typeof(ScreenCover), typeof(SYTENEX.Combat.CombatEffectManager)
    };

    protected readonly string saveFolder;

    protected EngineTest()
    {
        Host.Reset();
        foreach (Type type in staticHandlerHolders)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    ParameterInfo[] args = field.FieldType.GetMethod("Invoke").GetParameters();
                    field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Empty(),
                        Array.ConvertAll(args, a => Expression.Parameter(a.ParameterType))).Compile());
                }
            }
        }
        saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Host.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(saveFolder, true);
    }
}
