/*
 * Drives the puzzle screen of the map scene with simulated frames, pointer events and key presses,
 * then checks what it shows, saves and unlocks. StartPuzzle builds the scene and records level
 * wins before any puzzle object exists. Open shows puzzle 0. Upright, Drag and Press act on the
 * pieces as a player would. Every piece starts on its own place, so turning it upright and
 * dragging it to Place(i) places it. Tests that load "Map" again keep using the fields, which
 * expects the builder given to StartScene to run again for the reloaded scene.
 */
using System.Linq;
using Belmera.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : MapTest
{
    /// <summary>
    /// Set by the builder in StartPuzzle; the opener hides _map and shows _canvas, which holds
    /// _play.
    /// </summary>
    private GameObject _map, _puzzle, _canvas;
    private Button _play;
    private PuzzleOpener _opener;
    private PuzzlePiece[] _pieces;

    /// <summary>
    /// Puzzle 0, closed; piece "n" is level n's, with its place at Place(n - 1).
    /// </summary>
    private void StartPuzzle(int count, params int[] stars)
    {
        // An empty "Bonus 1" scene, so the play button's sceneName has a scene to load; the first
        // test waits for it to become active.
        Host.RegisterScene("Bonus 1", () => { });
        StartScene("Map", () =>
        {
            // Level i + 1 is won with stars[i] stars. For example, StartPuzzle(2, 3, 2) gives
            // Level 1 three stars and Level 2 two, and the second test expects only piece "1" to
            // show.
            for (var i = 0; i < stars.Length; i++)
            {
                Win($"Level {i + 1}", stars[i]);
            }

            MainCamera();
            _map = new GameObject("Map canvas");
            _canvas = new GameObject("Puzzle canvas");
            // Canvas and puzzle start inactive; the first test expects Open to show the canvas and
            // hide the map.
            _canvas.SetActive(false);
            _play = UiButton("Play", _canvas.transform).GetComponent<Button>();
            _puzzle = new GameObject("Puzzle 0");
            _puzzle.SetActive(false);
            Add<PuzzleController>(_puzzle, ("piecesCount", count), ("playButton", _play), ("sceneName", "Bonus 1"));
            var place = Add<PiecePlace>(new GameObject("Place")).gameObject;
            _pieces = Enumerable.Range(0, count).Select(i =>
            {
                var piece = new GameObject((i + 1).ToString());
                piece.transform.SetParent(_puzzle.transform);
                piece.transform.position = Place(i);
                piece.AddComponent<SpriteRenderer>();
                piece.AddComponent<PolygonCollider2D>();
                // With minDistance 0.5, a drag ending 0.6 above the place does not snap, while one
                // ending (0.3, 0.3) away (about 0.42) does.
                return Add<PuzzlePiece>(piece, ("minDistance", 0.5f), ("placePrefab", place));
            }).ToArray();
            _opener = Add<PuzzleOpener>(new GameObject("Opener"), ("mapObjects", new[] {_map}),
                ("puzzleObjects", new[] {_puzzle}), ("puzzleCanvas", _canvas));
            Add<PuzzleCheat>(new GameObject("Cheat"), ("puzzlePieces", _pieces.Select(p => p.gameObject)));
        });
        // One frame, so the new components start before a test acts.
        Host.RunFrame();
    }

    private void Open()
    {
        _opener.OpenPuzzle(0);
        Host.RunFrame();
    }

    /// <summary>
    /// Place(0) is (-3, 3, 0) and Place(1) is (0, 3, 0), far beyond minDistance from each other.
    /// </summary>
    private static Vector3 Place(int index) => new Vector3(-3 + 3 * index, 3, 0);

    /// <summary>
    /// All keys are pressed before a single frame runs, so F2 and H arrive in the same frame.
    /// </summary>
    private static void Press(params KeyCode[] keys)
    {
        foreach (var key in keys)
        {
            Host.PressKey(key);
        }

        Host.RunFrame();
    }

    private static void Upright(PuzzlePiece piece)
    {
        // Each click adds 270 degrees mod 360, so four clicks cover every right-angle turn; the
        // loop stops as soon as z is 0.
        for (var i = 0; i < 4 && piece.transform.eulerAngles.z != 0; i++)
        {
            Click(piece);
        }
    }

    /// <summary>
    /// A drag released over the piece, as the event system sends it.
    /// </summary>
    private static void Drag(PuzzlePiece piece, Vector3 to)
    {
        // Down and BeginDrag are sent at the piece's own screen point, and every later event at
        // the target's point.
        var from = UnityEngine.Camera.main.WorldToScreenPoint(piece.transform.position);
        var events = new[] {PointerEvent.Down, PointerEvent.BeginDrag, PointerEvent.Drag, PointerEvent.Up, PointerEvent.Click, PointerEvent.EndDrag};
        foreach (var kind in events)
        {
            Host.Pointer(piece.gameObject, kind, kind == PointerEvent.Down || kind == PointerEvent.BeginDrag ? from : UnityEngine.Camera.main.WorldToScreenPoint(to));
        }
    }

    [Fact]
    public void PlacingEveryPieceCompletesThePuzzle()
    {
        StartPuzzle(2, 3, 4);
        Open();

        // Play stays non-interactable until every piece is placed.
        Assert.True(!_map.activeSelf && _canvas.activeSelf && !_play.interactable);
        for (var i = 0; i < 2; i++)
        {
            Upright(_pieces[i]);
            Drag(_pieces[i], Place(i));
        }

        Assert.True(_play.interactable);
        // Completion is saved as "PuzzleCompleted0" with a count of 1.
        Assert.Equal(1f, Profile.GetPersistentResourceCount("PuzzleCompleted0"));
        Assert.True(Profile.IsAchievementComplete("ASSEMBLE_PUZZLE"));
        Click(_play);
        _opener.ClosePuzzle();
        Assert.True(_map.activeSelf && !_puzzle.activeSelf && !_canvas.activeSelf);
        // Allows up to one second of frames for the scene load.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Bonus 1", 1f));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void APieceShowsAfterThreeStarsAndSnapsOnlyUprightAndNear()
    {
        StartPuzzle(2, 3, 2);
        Open();
        var piece = _pieces[0];
        // Level 2 had only two stars, so its piece stays hidden.
        Assert.False(_pieces[1].gameObject.activeSelf);

        var turn = piece.transform.eulerAngles.z;
        Click(piece);
        // For example, a piece at 90 goes to (90 + 270) % 360 = 0; the comparison uses three
        // decimals to absorb float error.
        Assert.Equal((turn + 270) % 360, piece.transform.eulerAngles.z, 3);
        Upright(piece);
        // 0.6 is beyond minDistance, so the piece does not snap, yet its rotation stays 0.
        Drag(piece, Place(0) + new Vector3(0, 0.6f, 0));
        Assert.Equal(0f, piece.transform.eulerAngles.z);
        // The piece is turned away from 0, so an exact drag onto its place must not save
        // "PieceCompleted1".
        Click(piece);
        Drag(piece, Place(0));
        Assert.Equal(0f, Profile.GetPersistentResourceCount("PieceCompleted1"));
        Upright(piece);
        Drag(piece, Place(0) + new Vector3(0.3f, 0.3f, 0));
        Assert.Equal(Place(0), piece.transform.position);
        Assert.Equal(1f, Profile.GetPersistentResourceCount("PieceCompleted1"));

        // A saved piece starts in its place and counts; the puzzle cheat shows a locked one.
        PuzzleCheat.Enabled = true;
        SceneManager.LoadScene("Map");
        Host.RunFrame();
        Open();
        Assert.Equal(Place(0), _pieces[0].transform.position);
        Upright(_pieces[1]);
        Drag(_pieces[1], Place(1));
        Assert.True(_play.interactable);
    }

    [Fact]
    public void PuzzleCheatKeysWorkOnlyWithCheatsOn()
    {
        // No level is won, so the only piece is locked.
        StartPuzzle(1);
        Open();
        // With cheats off, F2 and H change nothing.
        Press(KeyCode.F2, KeyCode.H);
        Assert.False(PuzzleCheat.Enabled || Profile.GetPersistentResourceCount("HiddenObject") > 0);

        Cheats.Enabled = true;
        SceneManager.LoadScene("Map");
        Host.RunFrame();
        Open();
        Assert.False(_pieces[0].gameObject.activeSelf);
        Press(KeyCode.F2, KeyCode.H);
        Assert.True(PuzzleCheat.Enabled && _pieces[0].gameObject.activeSelf);
        // F2 and H together show the locked piece and set "HiddenObject" to 50.
        Assert.Equal(50f, Profile.GetPersistentResourceCount("HiddenObject"));
        Press(KeyCode.F2);
        Assert.False(PuzzleCheat.Enabled);
    }
}
