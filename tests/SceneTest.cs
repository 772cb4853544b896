/*
 * Base class for xUnit tests: the constructor resets the engine's global scene and redirects the
 * console, so assertions can read printed lines. Its helpers load components and build child
 * objects, make UnityEvents that count calls, run frames and compare vectors.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

// The stand-in's scene is global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets an empty scene and reads what the engine's sinks print.
/// </summary>
public abstract class SceneTest
{
    private readonly StringWriter output = new StringWriter();

    protected SceneTest()
    {
        Engine.Clear();
        Console.SetOut(output);
    }

    /// <summary>
    /// Splits the captured output into lines and drops empty lines and trailing carriage returns,
    /// so Windows line endings still compare equal.
    /// </summary>
    protected string[] Printed => output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();

    protected string[] Played => Printed.Where(l => l.StartsWith("AudioSource ")).ToArray();

    /// <summary>
    /// Adds T as a scene load does: fields set while the object is inactive, then activated.
    /// </summary>
    protected static T Load<T>(GameObject gameObject, params object[] fields) where T : Component
    {
        bool active = gameObject.activeSelf;
        gameObject.SetActive(false);
        T component = gameObject.AddComponent<T>();
        // fields alternates names and values, such as ("speed", 2f, "target", t).
        for (int i = 0; i < fields.Length; i += 2)
        {
            Engine.SetField(component, (string)fields[i], fields[i + 1]);
        }
        // Restores the earlier active state, so an object that started inactive stays inactive.
        gameObject.SetActive(active);
        return component;
    }

    protected static GameObject Child(string name, GameObject parent, Vector3 position = default)
    {
        GameObject child = new GameObject(name);
        child.transform.position = position;
        child.transform.parent = parent?.transform;
        return child;
    }

    protected static UnityEvent Counter(Action count)
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(count);
        return unityEvent;
    }

    protected static void Frames(int count, float deltaTime)
    {
        // Every frame gets the same deltaTime, so Frames(10, 0.1f) runs ten frames of 0.1.
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(deltaTime);
        }
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        // Compares the straight-line distance, so errors on all three axes add up against a single
        // tolerance.
        Assert.True(Vector3.Distance(expected, actual) < tolerance, $"expected {expected}, was {actual}");
    }
}
