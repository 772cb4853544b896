// Plays the engine's part: builds a small scene from the scripts as the engine would load it,
// feeds pointer input and runs frames with the stand-in's Engine.Frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    private static GameObject Place(string name, Vector3 position, Vector3 scale)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        gameObject.transform.localScale = scale;
        return gameObject;
    }

    public static void Main()
    {
        Place("camera", new Vector3(0, 1, -10), Vector3.one).AddComponent<Camera>();
        Place("ground", new Vector3(0, -1, 0), new Vector3(20, 1, 20)).AddComponent<BoxCollider>();

        Transform origin = Place("origin", new Vector3(0, 1, 0), Vector3.one).transform;
        Transform shadow = Place("shadow", Vector3.zero, Vector3.one).transform;
        // Objects are built inactive, their serialized fields set, then activated, as a scene load does.
        GameObject cube = Place("tower cube", new Vector3(0, 1, 0), Vector3.one);
        cube.SetActive(false);
        cube.AddComponent<BoxCollider>();
        cube.AddComponent<Rigidbody>();
        Engine.SetField(cube.AddComponent<TowerCubeDrag>(), "origin", origin);
        cube.AddComponent<TowerCubeTouched>();
        Engine.SetField(cube.AddComponent<TowerCubeReturnToOrigin>(), "origin", origin);
        Engine.SetField(cube.AddComponent<ShadowRaycast>(), "shadow", shadow);
        cube.SetActive(true);
        // The renderer sees the cube.
        cube.SendMessage("OnBecameVisible");

        GameObject button = Place("note button", new Vector3(5, 5, 0), Vector3.one);
        List<AudioSource> notes = new List<AudioSource>();
        foreach (string note in new[] { "do", "re", "mi", "fa", "sol", "la", "si" })
        {
            GameObject source = new GameObject(note);
            source.transform.parent = button.transform;
            notes.Add(source.AddComponent<AudioSource>());
        }
        button.SetActive(false);
        PlaySoundNowInOrderByName piano = button.AddComponent<PlaySoundNowInOrderByName>();
        Engine.SetField(piano, "musicSheets", new[] { new PlaySoundNowInOrderByName.MusicSheetNamed() });
        Engine.SetField(piano, "notes", notes);
        Engine.SetField(piano, "timeBetweenSound", 0.2f);
        button.SetActive(true);
        // What the inspector would wire: the button's pointer-down plays the sheet.
        EventTrigger.Entry press = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        press.callback.AddListener(data => piano.PlaySound());
        button.AddComponent<EventTrigger>().triggers.Add(press);

        for (int i = 0; i < 32; i++)
        {
            Engine.Frame(0.1f);
        }
        for (int i = 0; i < 10; i++)
        {
            button.GetComponent<EventTrigger>().OnPointerDown(new PointerEventData());
            Engine.Frame(0.25f);
        }

        Console.WriteLine("Cube before drag: " + cube.transform.position);
        EventTrigger cubeTrigger = cube.GetComponent<EventTrigger>();
        PointerEventData pointer = Engine.Pointer(new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 0));
        Console.WriteLine("Pressed: " + pointer.pointerPress.name + " at " + pointer.pointerPressRaycast.worldPosition);
        cubeTrigger.OnPointerDown(pointer);
        cubeTrigger.OnBeginDrag(pointer);
        for (int i = 0; i < 10; i++)
        {
            pointer.position = pointer.position + new Vector3(15, 10, 0);
            cubeTrigger.OnDrag(pointer);
            Engine.Frame(0.02f);
        }
        cubeTrigger.OnEndDrag(pointer);
        cubeTrigger.OnPointerUp(pointer);
        Engine.Frame(0.02f);
        Console.WriteLine("Cube after drag: " + cube.transform.position);
        Console.WriteLine("Shadow: " + shadow.position);
    }
}
