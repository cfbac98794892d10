/*
 * Drives the game's scenes through the static Game harness and checks what the scripts do in
 * response. Open redirects console output into the per-test log, seeds the levelReached
 * preference, opens a build-index scene and plays one line. Each test then feeds Play lines to
 * Game.Play: key names, frame counts such as "30", or "click" followed by a button name. The tests
 * read Game's named objects, Animator parameters, tags and components, and some search the
 * captured log text. Every test shares the static Game, PlayerPrefs and Console, so parallel test
 * runs are turned off below.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of the scripts, played through the example's scenes with keys and frames.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so this log only holds the current test's
    /// console output.
    /// </summary>
    StringWriter log = new StringWriter();

    /// <summary>
    /// levelReached is written before the scene opens, so a menu scene reads it on its first frame.
    /// </summary>
    void Open(int scene, int levelReached = 1)
    {
        Console.SetOut(log);
        PlayerPrefs.SetInt("levelReached", levelReached);
        Game.Open(scene);
        Game.Play("1");
    }

    static void Play(params string[] lines)
    {
        foreach (var line in lines) Game.Play(line);
    }

    /// <summary>
    /// Possesses scientist A from the tube, waits two frames, tabs to the soldier and possesses it;
    /// the test above shows the soldier ends possessed.
    /// </summary>
    static readonly string[] ToSoldier = { "KeypadEnter", "2", "Tab", "KeypadEnter", "2" };
    static SwitchTrigger Switch(GameObject g) => g.GetComponent<SwitchTrigger>();
    static GameObject Prompt(GameObject computer) => computer.transform.Find("Key Prompt").gameObject;
    static bool Param(GameObject g, string name) => g.GetComponent<Animator>().GetBool(name);
    /// <summary>
    /// Dead bodies carry BodyGravity, so these counts are corpse counts, for example five after R
    /// kills A, B, Soldier, Patroller and Buster.
    /// </summary>
    static BodyGravity[] Bodies => UnityEngine.Object.FindObjectsOfType<BodyGravity>();

    [Fact]
    public void Possession_moves_control_flame_and_tag_freezes_the_old_body_and_strips_the_tube()
    {
        Open(1);
        // The tube starts with A selected.
        Assert.Same(Game.A, Switch(Game.Tube).Selected);
        Assert.True(Switch(Game.A).EnterKey.activeSelf);
        Play("KeypadEnter");
        Assert.Equal("Possessed", Game.A.tag);
        Assert.True(Game.A.GetComponent<Platformer2DUserControl>().enabled);
        Assert.True(Param(Switch(Game.A).Flame, "IsPossessing"));
        // Possessing out of the tube removes its trigger, collider, body and prompt.
        Assert.Null(Game.Tube.GetComponent<SwitchTrigger>());
        Assert.Null(Game.Tube.GetComponent<Collider2D>());
        Assert.Null(Game.Tube.GetComponent<Rigidbody2D>());
        Assert.Null(Game.Tube.transform.Find("EnterKey"));
        Play("2", "Tab", "KeypadEnter", "1");
        Assert.False(Param(Switch(Game.A).Flame, "IsPossessing"));
        Assert.Equal("UnPossessed", Game.A.tag);
        // The left body is frozen as kinematic with its solid collider off; its trigger colliders
        // are left on.
        Assert.True(Game.A.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(Game.A.GetComponents<Collider2D>().Single(c => !c.isTrigger).enabled);
        Assert.Equal("Possessed", Game.Soldier.tag);
        Assert.False(Game.Soldier.GetComponent<Rigidbody2D>().isKinematic);
        Assert.All(Game.Soldier.GetComponents<Collider2D>(), c => Assert.True(c.enabled));
    }

    [Fact]
    public void Tab_wraps_and_a_barrier_blocks_the_swap()
    {
        Open(1);
        // From A, one Tab selects B.
        Play("Tab");
        Assert.Same(Game.B, Switch(Game.Tube).Selected);
        // The barrier stops this possession, so the tube keeps the tag and B's prompt is turned
        // off.
        Play("KeypadEnter");
        Assert.Equal("Possessed", Game.Tube.tag);
        Assert.False(Param(Switch(Game.B).EnterKey, "Enabled"));
        // With two humans listed, a second Tab wraps back to A.
        Play("Tab");
        Assert.Same(Game.A, Switch(Game.Tube).Selected);
    }

    [Fact]
    public void Tab_moves_on_when_the_selected_human_has_left()
    {
        Open(1);
        Play("KeypadEnter");
        // Moving the patroller to x 3 makes B the selection two frames later.
        Game.Patroller.transform.position = new Vector3(3, 0, 0);
        Play("2");
        Assert.Same(Game.B, Switch(Game.A).Selected);
        // B is moved far out of range, so Tab must pick a human still in HumansInRange without
        // throwing.
        Game.B.transform.position = new Vector3(-20, 0, 0);
        Play("Tab");
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.Contains(Switch(Game.A).Selected, Switch(Game.A).HumansInRange);
    }

    [Fact]
    public void The_camera_glides_to_the_new_body_at_TransitionSpeed_then_follows_it()
    {
        Open(1);
        Game.Camera.GetComponent<CameraFollow>().TransitionSpeed = 6;
        Assert.Equal(new Vector3(0, 2, -10), Game.Camera.transform.position);
        Play("KeypadEnter", "1");
        // One frame moves the camera 0.1, which is 6 units per second over a 1/60 s frame.
        Assert.Equal(0.1f, Vector3.Distance(new Vector3(0, 2, -10), Game.Camera.transform.position), 3);
        Play("30");
        // The start and the target are about 2.83 apart, so the glide needs about 29 frames and is
        // finished after these 30.
        Assert.Equal(new Vector3(2, 0, -10), Game.Camera.transform.position);
        Game.A.transform.position = new Vector3(3, 0, 0);
        // Once it has arrived, the camera follows the body within a single frame with no glide,
        // and it keeps z at -10.
        Play("1");
        Assert.Equal(new Vector3(3, 0, -10), Game.Camera.transform.position);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void A_scientist_of_the_computers_colour_opens_its_door_with_E()
    {
        Open(1);
        // A's colour matches the orange computer, so its prompt is shown and enabled.
        Play("KeypadEnter", "2");
        var prompt = Prompt(Game.OrangeComputer);
        Assert.True(prompt.activeSelf);
        Assert.True(Param(prompt, "Enabled"));
        Play("E");
        Assert.True(Game.OrangeComputer.GetComponent<AudioSource>().isPlaying);
        Assert.True(Param(Game.Door, "IsOpening"));
        // The computer switches itself off as soon as it is used.
        Assert.False(Param(Game.OrangeComputer, "Enabled"));
        Play("1");
        // One frame later the door is open and no longer blocks.
        Assert.True(Param(Game.Door, "Open"));
        Assert.False(Game.Door.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void Another_colour_is_refused_a_beam_door_opens_at_once_and_a_used_computer_stays_off()
    {
        Open(1);
        Play("KeypadEnter", "2", "KeypadEnter", "2");
        Assert.Equal("Possessed", Game.B.tag);
        // B gets only the green prompt.
        Assert.False(Param(Prompt(Game.OrangeComputer), "Enabled"));
        Assert.True(Param(Prompt(Game.GreenComputer), "Enabled"));
        Play("E");
        // E with B opens the beam door at once, with beam and collider off, and leaves the orange
        // door shut.
        Assert.False(Param(Game.Door, "IsOpening"));
        Assert.False(Game.BeamDoor.GetComponent<DoorScript>().beam.activeSelf);
        Assert.False(Game.BeamDoor.GetComponent<BoxCollider2D>().enabled);
        Play("1");
        Assert.False(Game.BeamDoor.GetComponent<BeamScript>().beams.activeSelf);
        Play("KeypadEnter", "2");
        Assert.False(Prompt(Game.GreenComputer).activeSelf);
        // After control leaves B and comes back, the used green computer's prompt stays hidden.
        Play("KeypadEnter", "2");
        Assert.Equal("Possessed", Game.B.tag);
        Assert.False(Prompt(Game.GreenComputer).activeSelf);
    }

    [Fact]
    public void A_possessed_soldier_fires_once_and_the_bullet_kills_sparks_and_ends()
    {
        Open(1);
        Play(ToSoldier);
        Play("E");
        Assert.True(Game.Soldier.GetComponent<SoldierShoot>().gunSound.isPlaying);
        Play("1");
        var bullet = UnityEngine.Object.FindObjectsOfType<BulletScript>().Single();
        // The bullet spawns one frame after E, ahead of the soldier and moving right.
        Assert.Equal(new Vector3(5.6f, 0.1f, 0), bullet.transform.position);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(Game.Soldier.GetComponent<Platformer2DUserControl>().enabled);
        // The second E fires nothing; the single "event Shoot" in the log below checks that.
        Play("E", "2");
        Assert.False(Game.Buster);
        // The spark's parent is mirrored to -1 for a bullet that was moving right.
        Assert.Equal(-1, UnityEngine.Object.FindObjectsOfType<SparkScript>().Single().transform.parent.localScale.x);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<BulletScript>());
        Play("1");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<SparkScript>());
        // Splitting on the marker and skipping the first piece counts how often it occurs.
        Assert.Single(log.ToString().Split("event Shoot").Skip(1));
        var husk = Bodies.Single();
        // The husk is static and its box collider is off.
        Assert.Equal(RigidbodyType2D.Static, husk.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(husk.GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void A_soldier_facing_left_fires_a_mirrored_bullet_that_a_scientists_range_trigger_stops()
    {
        Open(1);
        Play(ToSoldier);
        Game.Soldier.transform.localScale = new Vector3(-1, 1, 1);
        // Flipping the soldier mirrors the bullet's scale and its velocity.
        Play("E", "1");
        var bullet = UnityEngine.Object.FindObjectsOfType<BulletScript>().Single();
        Assert.Equal(-1, bullet.transform.localScale.x);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x < 0);
        Play("1");
        // A's range trigger kills A and destroys the bullet, and the spark's parent keeps scale 1.
        Assert.False(Game.A);
        Assert.False(bullet);
        Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<SparkScript>().Single().transform.parent.localScale.x);
    }

    [Fact]
    public void R_kills_everyone_and_the_possessed_bodys_flame_restarts_the_level()
    {
        Open(1);
        Play("KeypadEnter");
        Game.B.transform.localScale = new Vector3(-1, 1, 1);
        Play("R");
        Assert.False(Game.A || Game.B || Game.Soldier || Game.Patroller || Game.Buster);
        Assert.Equal(5, Bodies.Length);
        // Only the possessed body, A at x 2, keeps a Dying Flame.
        Assert.Equal(new Vector3(2, 0, 0), Bodies.Single(b => b.transform.Find("Dying Flame")).transform.position);
        // B's husk at x -1.5 keeps B's flipped scale.
        Assert.Equal(-1, Bodies.Single(b => b.transform.position.x == -1.5f).transform.localScale.x);
        Play("1");
        // One frame later the flame has restarted the level: A is back and the tube is possessed
        // again.
        Assert.True(Game.A);
        Assert.Equal("Possessed", Game.Tube.tag);
    }

    [Fact]
    public void Deaths_without_the_possessed_body_lose_their_flame_and_land_on_the_ground()
    {
        Open(1);
        // With the tube still possessed, R kills bodies that have no flame and are settled two
        // frames later.
        Play("R", "2");
        Assert.Equal(5, Bodies.Length);
        Assert.All(Bodies, b => Assert.Null(b.transform.Find("Dying Flame")));
        Assert.All(Bodies, b => Assert.False(b.GetComponent<BoxCollider2D>().enabled));
        Assert.All(Bodies, b => Assert.Equal(RigidbodyType2D.Static, b.GetComponent<Rigidbody2D>().bodyType));
    }

    [Fact]
    public void The_hexagon_kills_a_possessed_body_whose_solid_collider_enters_and_passes_the_rest()
    {
        Open(1);
        Play(ToSoldier);
        // B is not possessed, so standing at x 8 does not kill it.
        Game.B.transform.position = new Vector3(8, 0, 0);
        Game.Soldier.transform.position = new Vector3(12, 0, 0);
        Play("1");
        Game.Soldier.transform.position = new Vector3(10, 0, 0);
        // At x 10 the possessed soldier still survives; at x 8 it dies.
        Play("1");
        Assert.True(Game.B);
        Assert.True(Game.Soldier);
        Game.Soldier.transform.position = new Vector3(8, 0, 0);
        Play("1");
        Assert.False(Game.Soldier);
        // The only husk is the soldier's, and it keeps the flame.
        Assert.NotNull(Bodies.Single().transform.Find("Dying Flame"));
    }

    [Fact]
    public void A_level_fades_in_and_Escape_fades_out_to_the_menu()
    {
        Open(1);
        Assert.True(Game.Fade.color.a > 0.9f);
        // After 60 frames the fade-in has reached alpha 0.
        Play("60");
        Assert.Equal(0, Game.Fade.color.a);
        Play("Escape", "30");
        // Escape plus 30 frames puts the fade-out halfway, and 31 more frames load the menu at
        // index 0.
        Assert.Equal(0.5f, Game.Fade.color.a, 1);
        Play("31");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void The_possessed_body_in_the_exit_opens_it_and_the_level_stores_its_build_index_plus_one()
    {
        Open(2);
        Play(ToSoldier);
        // The route leads to the patroller, and 20 frames later the patroller is in the exit.
        Play("Tab", "KeypadEnter", "1");
        Assert.Equal("Possessed", Game.Patroller.tag);
        Assert.False(Param(Game.Exit, "Open"));
        Play("20");
        Assert.True(Param(Game.Exit, "Open"));
        Assert.True(Game.Exit.GetComponent<AudioSource>().isPlaying);
        // The exit stores build index 2 plus one.
        Assert.Equal(3, PlayerPrefs.GetInt("levelReached", 1));
        Play("60");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Open(1, 3);
        Play(ToSoldier);
        // Finishing level 1 would give 2, but the stored 3 stays, so the value is not lowered
        // here.
        Play("Tab", "KeypadEnter", "21");
        Assert.Equal(3, PlayerPrefs.GetInt("levelReached", 1));
    }

    [Fact]
    public void The_menu_locks_levels_past_levelReached_and_its_buttons_do_what_they_are_wired_to()
    {
        Open(0, 2);
        // With levelReached 2, only Level 1 and Level 2 can be pressed.
        Assert.Equal(new[] { true, true, false }, Game.LevelButtons.Select(b => b.interactable));
        // Space and 121 frames hide the main menu and finish its fade.
        Play("Space", "121");
        Assert.False(Game.MainMenu.activeSelf);
        Assert.Equal(0, Game.Fade.color.a);
        // The locked Level 3 only logs a message; Reset writes 1 and locks the buttons again.
        Play("click Level 3", "click Reset", "61");
        Assert.Contains("Level 3 is locked", log.ToString());
        Assert.Equal(1, PlayerPrefs.GetInt("levelReached", 1));
        Assert.Equal(new[] { true, false, false }, Game.LevelButtons.Select(b => b.interactable));
        Play("Space", "121", "click Level 1", "61");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void Start_loads_the_first_level_and_Leave_quits()
    {
        Open(0);
        Play("click Start");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Open(0);
        Play("click Leave");
        // Leave sets Application.quitRequested instead of loading a scene.
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void The_patrol_walks_right_waits_timeOnWaypoint_seconds_turns_and_walks_left()
    {
        Open(1);
        var walker = Game.Patroller.transform;
        while (Param(Game.Patroller, "Moving")) Play("1");
        Assert.True(walker.position.x > 10.4f);
        Play("118");
        // The wait outlasts 118 frames but has ended within 121, and only then does the patroller
        // turn to face left.
        Assert.False(Param(Game.Patroller, "Moving"));
        Assert.Equal(1, walker.localScale.x);
        Play("3");
        Assert.True(Param(Game.Patroller, "Moving"));
        Assert.Equal(-1, walker.localScale.x);
        float x = walker.position.x;
        Play("10");
        Assert.True(walker.position.x < x);
        Open(1);
        // Placed past the waypoint at x 12, the patroller is back below x 10.5 within 180 frames.
        Game.Patroller.transform.position = new Vector3(12, 0, 0);
        Play("180");
        Assert.True(Game.Patroller.transform.position.x < 10.5f);
    }

    [Fact]
    public void The_halo_stays_on_its_target_spinning_and_goes_with_it()
    {
        Open(1);
        Play("58");
        var halo = UnityEngine.Object.FindObjectsOfType<Rotate>().Single();
        Assert.Equal(Game.Buster.transform.position, halo.transform.position);
        // After 58 frames the halo sits on Buster, turned 90 degrees about z.
        Assert.Equal(90, halo.transform.rotation.eulerAngles.z, 0);
        Play("R", "1");
        // Once R kills Buster, the halo is gone a frame later.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Rotate>());
    }
}
