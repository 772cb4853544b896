/*
 * Checks behaviours whose results depend on geometry and time: tinting mesh copies, turning toward
 * a target and back to rest, sleeping bodies, duplicating on quick taps, raycast shadows, and
 * dragging or pushing cubes from screen points. The helpers place a camera at (0, 0, -10) looking
 * along +z and build boxes with BoxColliders and meshes whose colours start white. Tests then
 * advance Engine.Frame or Frames and compare with Near.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SpatialTests : SceneTest
{
    /// <summary>
    /// The middle pixel; from the camera at (0, 0, -10) its ray runs along +z through the origin.
    /// </summary>
    private static readonly Vector3 center = new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 0);

    private static Camera MainCamera() => Child("camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();

    private static GameObject Box(string name, Vector3 position, Vector3 scale)
    {
        GameObject box = Child(name, null, position);
        box.transform.localScale = scale;
        box.AddComponent<BoxCollider>();
        return box;
    }

    private static Mesh WhiteMesh(int vertices) => new Mesh { vertices = new Vector3[vertices], colors = Enumerable.Repeat(Color.white, vertices).ToArray() };

    [Fact]
    public void VertexColoursMoveTowardTheTintAFrameAtATime()
    {
        GameObject fish = new GameObject("fish");
        Mesh shared = WhiteMesh(3);
        MeshFilter first = Child("a", fish).AddComponent<MeshFilter>(), second = Child("b", fish).AddComponent<MeshFilter>();
        first.sharedMesh = second.sharedMesh = shared;
        Load<ColoringVertexColor>(fish, "pointsPerFrame", 4);
        Color half = new Color(1, 0.5f, 0.5f, 1);
        // Right after loading, the first filter's copy is at half the tint, (1, 0.5, 0.5, 1),
        // while the second is still white.
        Assert.All(first.mesh.colors, c => Assert.Equal(half, c));
        Assert.All(second.mesh.colors, c => Assert.Equal(Color.white, c));
        Engine.Frame(0.1f);
        // A frame later the second copy is done too; the shared mesh stays white because only
        // per-filter copies are written.
        Assert.All(second.mesh.colors, c => Assert.Equal(half, c));
        Assert.All(shared.colors, c => Assert.Equal(Color.white, c));

        // A mesh with no stored colours is taken as white.
        MeshFilter bare = Child("c", fish).AddComponent<MeshFilter>();
        bare.sharedMesh = new Mesh { vertices = new Vector3[2] };
        // Restarting on a mesh with an empty colour array treats it as white, so after two frames
        // both vertices hold the half tint.
        fish.GetComponent<ColoringVertexColor>().Coloring();
        Frames(2, 0.1f);
        Assert.Equal(new[] { half, half }, bare.mesh.colors);
    }

    [Fact]
    public void OneRandomTintColoursEachInstancesOwnSkinnedMeshes()
    {
        Mesh shared = WhiteMesh(2);
        SkinnedMeshRenderer[] skins = new SkinnedMeshRenderer[3];
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i] = Child("skin", new GameObject("fish")).AddComponent<SkinnedMeshRenderer>();
            skins[i].sharedMesh = shared;
        }
        // The first fish also has a mesh with no stored colours.
        SkinnedMeshRenderer bare = Child("bare", skins[0].transform.parent.gameObject).AddComponent<SkinnedMeshRenderer>();
        bare.sharedMesh = new Mesh { vertices = new Vector3[3] };
        foreach (SkinnedMeshRenderer skin in skins)
        {
            // Each fish picks red or blue for itself; the result is midway between white and the
            // pick, with red giving (1, 0.5, 0.5, 1).
            Load<ColoringVertexColorRandomArray>(skin.transform.parent.gameObject, "colors", new[] { Color.red, Color.blue });
        }
        // skins[0] now holds its fish's own tinted copy, and the bare mesh under the same fish
        // must share that tint.
        Color tint = skins[0].sharedMesh.colors[0];
        Assert.Equal(new[] { tint, tint, tint }, bare.sharedMesh.colors);
        Assert.All(skins, s => Assert.All(s.sharedMesh.colors, c => Assert.Contains(c, new[] { new Color(1, 0.5f, 0.5f, 1), new Color(0.5f, 0.5f, 1, 1) })));
        Assert.All(shared.colors, c => Assert.Equal(Color.white, c));
    }

    private static StartLookingAtMe Looker(out Transform head, out Transform target)
    {
        GameObject dolphin = new GameObject("dolphin");
        dolphin.AddComponent<Animator>();
        head = Child("head", dolphin).transform;
        target = Child("target", null, new Vector3(10, 0, 0)).transform;
        // The head starts at the origin facing +z; the target lies 10 units along +x.
        return Load<StartLookingAtMe>(dolphin, "transformLooking", head, "transformLookAt", target, "reposo", Vector3.zero);
    }

    [Fact]
    public void LookingTurnsTowardTheTargetTracksItAndRestsAgain()
    {
        StartLookingAtMe looker = Looker(out Transform head, out Transform target);
        looker.StartLookingAtMeNow(true);
        // At 0.75 s the turn is still under way; by 1.5 s the head faces +x.
        Frames(3, 0.25f);
        Assert.True(Vector3.Dot(head.forward, Vector3.right) < 0.99f);
        Frames(3, 0.25f);
        Near(Vector3.right, head.forward);
        target.position = new Vector3(0, 10, 10);
        // Once turned, the head follows a moved target within a frame.
        Engine.Frame(0.25f);
        Near(new Vector3(0, 1, 1).normalized, head.forward);
        looker.StartLookingAtMeNow(false);
        // 1.2 s of frames bring it back to rest, facing +z within 0.05.
        Frames(60, 0.02f);
        Near(Vector3.forward, head.forward, 0.05f);
    }

    [Fact]
    public void StateExitSendsTheLookerBackToRest()
    {
        StartLookingAtMe looker = Looker(out Transform head, out _);
        head.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        // The head faces +x first; the state exit alone sends it back to rest.
        new DolphynJumpAndRoll().OnStateExit(looker.GetComponent<Animator>(), default, 0);
        Frames(60, 0.02f);
        Near(Vector3.forward, head.forward, 0.05f);
    }

    [Fact]
    public void ShownOnlyWhileTheBodySleeps()
    {
        GameObject cube = new GameObject("cube"), zzz = new GameObject("zzz");
        Rigidbody body = cube.AddComponent<Rigidbody>();
        Load<EnableIfSleeping>(cube, "objectToActivateIfSleeping", zzz, "objectToCheckSleep", body);
        body.velocity = new Vector3(1, 0, 0);
        // At zero velocity the body counts as sleeping and the marker shows.
        Engine.Frame(0.1f);
        Assert.False(zzz.activeSelf);
        body.velocity = Vector3.zero;
        Engine.Frame(0.1f);
        Assert.True(zzz.activeSelf);
    }

    [Fact]
    public void SecondQuickPointerDownDuplicatesUpToTheLimit()
    {
        GameObject block = Child("block", null, new Vector3(1, 0, 0));
        // Copies turn by (0, 90, 0) to face +x, take scale 2, and stop at 2 copies.
        Load<ObjectDuplicator>(block, "rotation", new Vector3(0, 90, 0), "overrideScale", true, "localScale", new Vector3(2, 2, 2), "maxNumberOfDuplications", 2f);
        Engine.Frame(0.1f);
        EventTrigger trigger = block.GetComponent<EventTrigger>();
        trigger.OnPointerDown(new PointerEventData());
        Engine.Frame(0.3f);
        // Two downs 0.3 s apart are too slow, so no copy exists yet.
        trigger.OnPointerDown(new PointerEventData());
        Assert.Single(Engine.Objects);
        Engine.Frame(0.1f);
        for (int i = 0; i < 3; i++)
        {
            trigger.OnPointerDown(new PointerEventData());
        }
        // Three quick downs give only two copies; the first sits one unit above the block, at (1,
        // 1, 0).
        GameObject[] copies = Engine.Objects.Where(o => o.name == "block(Clone)").ToArray();
        Assert.Equal(2, copies.Length);
        Near(new Vector3(1, 1, 0), copies[0].transform.position);
        Near(Vector3.right, copies[0].transform.forward);
        Near(new Vector3(2, 2, 2), copies[0].transform.localScale);
        Assert.NotNull(copies[0].GetComponent<ObjectDuplicator>());
    }

    [Fact]
    public void ShadowSitsAboveTheGroundBelowFacingItsNormal()
    {
        Box("ground", new Vector3(0, -1, 0), new Vector3(10, 1, 10));
        GameObject cube = Box("cube", new Vector3(2, 3, 1), Vector3.one);
        Transform shadow = new GameObject("shadow").transform;
        Load<ShadowRaycast>(cube, "shadow", shadow);
        Engine.Frame(0.1f);
        // The ground's top is at y -0.5; the shadow sits 0.25 above it under the cube and faces up
        // along its normal.
        Near(new Vector3(2, -0.25f, 1), shadow.position);
        Near(Vector3.up, shadow.forward);
        // At x 20 the cube is past the ground's edge at x 5, and the shadow stays where it was.
        cube.transform.position = new Vector3(20, 3, 0);
        Engine.Frame(0.1f);
        Near(new Vector3(2, -0.25f, 1), shadow.position);
    }

    [Fact]
    public void PrefabShadowIsSpawnedOnceAndReused()
    {
        Box("ground", new Vector3(0, -1, 0), new Vector3(10, 1, 10));
        Transform prefab = new GameObject("shadow").transform;
        Load<ShadowRaycastPrefab>(new GameObject("cube"), "shadowPrefab", prefab);
        Frames(2, 0.1f);
        // Two frames leave exactly one clone, so the prefab is spawned once, not once per frame.
        Transform spawned = Engine.Objects.Single(o => o.name == "shadow(Clone)").transform;
        Near(new Vector3(0, -0.25f, 0), spawned.position);
    }

    [Fact]
    public void DragFollowsThePointerOnTheCameraPlaneAndPullsToOrigin()
    {
        MainCamera();
        GameObject cube = Box("cube", Vector3.zero, Vector3.one);
        // The rotation held when the behaviour loads is restored when the drag begins, despite
        // this reset.
        cube.transform.rotation = Quaternion.Euler(new Vector3(20, 30, 40));
        Rigidbody body = cube.AddComponent<Rigidbody>();
        Transform origin = Child("origin", null, new Vector3(0, 0, 3)).transform;
        TowerCubeDrag drag = Load<TowerCubeDrag>(cube, "origin", origin);
        cube.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        Engine.Frame(0.02f);
        EventTrigger trigger = cube.GetComponent<EventTrigger>();
        PointerEventData data = Engine.Pointer(center);
        Assert.Same(cube, data.pointerPress);
        trigger.OnBeginDrag(data);
        Near(new Vector3(20, 30, 40), cube.transform.rotation.eulerAngles, 0.01f);
        Assert.True(body.isKinematic);
        // 100 pixels right: after three frames the cube is past x 1, still under the pointer's
        // ray, on the plane z 3 of the origin.
        data.position = center + new Vector3(100, 0, 0);
        trigger.OnDrag(data);
        Frames(3, 0.02f);
        Vector3 held = cube.transform.position;
        Assert.True(held.x > 1 && cube.GetComponent<BoxCollider>().Raycast(Camera.main.ScreenPointToRay(data.position), out _, 100));
        Assert.Equal(0, held.y, 3);
        Assert.Equal(3, held.z, 3);
        trigger.OnEndDrag(data);
        trigger.OnPointerUp(data);
        // Releasing hands the body back to physics, and moving the pointer no longer moves the
        // cube.
        Assert.False(body.isKinematic);
        data.position = center;
        Frames(2, 0.02f);
        Near(held, cube.transform.position);
        drag.OnDrawGizmos();
    }

    [Fact]
    public void DragWithoutOriginKeepsTheCubeAboveTheGround()
    {
        MainCamera();
        Box("ground", new Vector3(0, -1, 0), new Vector3(20, 1, 20));
        GameObject cube = Box("cube", Vector3.zero, Vector3.one);
        Load<TowerCubeDrag>(cube, "distanceGround", 2f);
        cube.GetComponent<EventTrigger>().OnBeginDrag(Engine.Pointer(center));
        Frames(3, 0.02f);
        // With no origin the cube stays above the ground, ending at (0, 2.5, 0).
        Near(new Vector3(0, 2.5f, 0), cube.transform.position);
    }

    [Fact]
    public void UnseenCubeNearTheCameraReturnsToOriginAndSlows()
    {
        MainCamera();
        GameObject cube = new GameObject("cube");
        Rigidbody body = cube.AddComponent<Rigidbody>();
        body.isKinematic = true;
        body.velocity = new Vector3(10, 0, 0);
        Load<TowerCubeReturnToOrigin>(cube, "origin", Child("origin", null, new Vector3(0, 5, 0)).transform);
        Engine.Frame(0.01f);
        // Unseen, one 0.01 s frame moves the cube from y 0 to 1 toward its origin at y 5 and cuts
        // its velocity from 10 to 9.
        Near(new Vector3(0, 1, 0), cube.transform.position);
        Near(new Vector3(9, 0, 0), body.velocity);
        // While visible, nothing changes.
        cube.SendMessage("OnBecameVisible");
        Engine.Frame(0.01f);
        Near(new Vector3(0, 1, 0), cube.transform.position);
        Near(new Vector3(9, 0, 0), body.velocity);
        cube.SendMessage("OnBecameInvisible");
        // Unseen again but 90 units from the camera, the cube is left alone.
        cube.transform.position = new Vector3(0, 0, 80);
        Engine.Frame(0.01f);
        Near(new Vector3(0, 0, 80), cube.transform.position);
    }

    [Fact]
    public void PointerEnteringPushesAlongItsMotionOncePerEntry()
    {
        MainCamera();
        int pushed = 0;
        GameObject cube = Box("cube", Vector3.zero, Vector3.one);
        Rigidbody body = cube.AddComponent<Rigidbody>();
        body.mass = 1000;
        TowerCubeTouched touched = Load<TowerCubeTouched>(cube, "onApplyForce", Counter(() => pushed++));
        // Offsets of 200, 0, 0, 200, 0 bring the pointer onto the cube twice, so there are two
        // pushes.
        foreach (float x in new[] { 200f, 0f, 0f, 200f, 0f })
        {
            Input.mousePosition = center + new Vector3(x, 0, 0);
            Engine.Frame(0.02f);
            if (pushed == 1)
            {
                // The first push follows the pointer's leftward move: the heavy body drifts toward
                // -x, with no vertical motion.
                Assert.True(body.velocity.x < -0.05f && Mathf.Abs(body.velocity.y) < 1e-4f);
            }
        }
        Assert.Equal(2, pushed);
        touched.OnDrawGizmos();
    }
}
