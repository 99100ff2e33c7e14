using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: the stand-in engine is static, so each test starts from a reset engine
/// with its own save folder and a fixed random seed.
/// </summary>
public abstract class EngineTest : IDisposable
{
    /// <summary>
    /// Scripts that keep handlers, pools and flags in static fields for the whole run of the game
    /// (the game builds them once); each test starts them again empty.
    /// </summary>
    private static readonly Type[] staticStateHolders =
    {
        typeof(ScreenCover), typeof(SYTENEX.Combat.CombatEffectManager), typeof(SoundManager),
        typeof(AdsManager), typeof(GameAnalytics)
    };

    protected readonly string saveFolder;

    protected EngineTest()
    {
        Host.Reset();
        // Dodges, crits and drops roll UnityEngine.Random: each test rolls the same numbers.
        UnityEngine.Random.InitState(0);
        foreach (Type type in staticStateHolders)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                {
                    ParameterInfo[] args = field.FieldType.GetMethod("Invoke").GetParameters();
                    field.SetValue(null, Expression.Lambda(field.FieldType, Expression.Empty(),
                        Array.ConvertAll(args, a => Expression.Parameter(a.ParameterType))).Compile());
                }
                else if (field.GetValue(null) is System.Collections.IList list)
                {
                    list.Clear();
                }
                else if (field.GetValue(null) is System.Collections.IDictionary dictionary)
                {
                    dictionary.Clear();
                }
                else if (field.FieldType == typeof(bool) && !field.IsLiteral)
                {
                    field.SetValue(null, false);
                }
                else if (!field.FieldType.IsValueType && !field.IsLiteral && !field.IsInitOnly)
                {
                    field.SetValue(null, null);
                }
            }
        }
        saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(saveFolder);
        Host.PersistentDataPath = saveFolder;
    }

    /// <summary>
    /// The game is closed and started again on the same save folder.
    /// </summary>
    protected void Restart()
    {
        Host.Reset();
        Host.PersistentDataPath = saveFolder;
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(saveFolder, true);
    }
}
