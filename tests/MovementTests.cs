/*
 * Drives the player-movement components through the test engine with scripted keys, axes and
 * buttons, then checks positions, motor inputs and camera angles against numbers worked out from
 * the inputs. Each test builds its own objects and advances time with Engine.Run or a single
 * Engine.Frame, so the expected values depend on how long each input is held. The input state
 * stays set until a later call clears it, which is why every phase switches keys before running
 * again. NextStep and Angle are measuring helpers used only by the footsteps test.
 */
using System;
using UnityEngine;
using Xunit;

public class MovementTests : EngineTest
{
    [Fact]
    public void CharacterMovementWalksJumpsFallsAndPushes()
    {
        var walker = Build.Obj("walker");
        walker.AddComponent<CharacterController>();
        // A 90° turn about y maps local forward onto world +x, so walking must move along x and
        // leave z at zero.
        walker.transform.rotation = Quaternion.Euler(0, 90, 0);
        walker.AddComponent<CharacterMovement>();
        Input.SetKey("w", true);
        Engine.Run(0.5f);
        // 3.5 units in 0.5 s means a ground speed of 7 units per second.
        Assert.Equal(3.5f, walker.transform.position.x, 2);
        Assert.Equal(0f, walker.transform.position.z, 3);
        Input.SetKey("w", false);
        Input.SetKey(KeyCode.Space, true);
        // Space is held for exactly one frame before W is pressed again, so the jump starts from a
        // standing frame.
        Engine.Frame();
        Input.SetKey("w", true);
        Engine.Run(0.5f);
        Assert.InRange(walker.transform.position.y, 2f, 2.5f);
        // Only 7/3 ≈ 2.33 more along x is expected over the same 0.5 s that gave 3.5 on the
        // ground, so the airborne move is slower than walking.
        Assert.Equal(3.5f + 7 / 3f, walker.transform.position.x, 2);
        Input.SetKey("w", false);
        Engine.Run(1f);
        // A further second with no input must bring the walker back down to exactly y = 0.
        Assert.Equal(0f, walker.transform.position.y);
        var crate = Build.Obj("crate");
        var body = crate.AddComponent<Rigidbody>();
        // The hit is delivered by message rather than by a real collision, and it must leave the
        // crate moving at 0.2 along +x with nothing along z.
        walker.SendMessage("OnControllerColliderHit", new ControllerColliderHit(crate));
        Assert.Equal(0.2f, body.velocity.x, 3);
        Assert.Equal(0f, body.velocity.z, 3);
    }

    [Fact]
    public void FPSInputReachesTheMotorTurnedByTheFacing()
    {
        var player = Build.Obj("player");
        player.AddComponent<CharacterController>();
        player.transform.rotation = Quaternion.Euler(0, 90, 0);
        player.AddComponent<FPSInputController>();
        var motor = player.GetComponent<CharacterMotor>();
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Input.SetButton("Jump", true);
        Engine.Run(0.05f);
        // The input (1, 0, 1) has length √2 and is expected at length 1: it is capped at 1,
        // normalised to (0.7071, 0, 0.7071), and then the 90° facing turns it to (0.7071, 0,
        // -0.7071).
        Assert.True(Vector3.Distance(new Vector3(0.7071f, 0, -0.7071f), motor.inputMoveDirection) < 1e-3f);
        Assert.True(motor.inputJump);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0.5f);
        Input.SetButton("Jump", false);
        Engine.Frame();
        // Forward input 0.5 turns to +x with length 0.25 rather than 0.5, so the length is squared
        // after the cap.
        Assert.True(Vector3.Distance(new Vector3(0.25f, 0, 0), motor.inputMoveDirection) < 1e-3f);
        Assert.False(motor.inputJump);
    }

    [Fact]
    public void MouseLookTurnsWithinTheClamps()
    {
        var look = Build.Obj("head").AddComponent<MouseLook2>();
        Transform t = look.transform;
        var body = look.gameObject.AddComponent<Rigidbody>();
        look.axes = MouseLook2.RotationAxes.MouseX;
        look.minimumX = -30;
        look.maximumX = 30;
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 1);
        Engine.Run(0.1f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(body.freezeRotation);
        // The yaw is held at maximumX = 30 even though the mouse kept moving for 0.1 s.
        Assert.Equal(30f, look.rotationX);
        Assert.Equal(0f, look.rotationY);
        Assert.Equal(30f, t.localEulerAngles.y, 2);
        look.axes = MouseLook2.RotationAxes.MouseY;
        Engine.Frame();
        Assert.Equal(30f, look.rotationX);
        // 345 is -15 of pitch, so one frame of full Mouse Y adds 15 degrees. In MouseY mode the
        // yaw drops to 0 while rotationX keeps its 30.
        Assert.Equal(345f, t.localEulerAngles.x, 2);
        Assert.Equal(0f, t.localEulerAngles.y, 2);
        look.axes = MouseLook2.RotationAxes.MouseXAndY;
        Input.SetAxis("Mouse X", -1);
        Engine.Frame();
        Assert.Equal(330f, t.localEulerAngles.x, 2);
        // In the combined mode one frame of Mouse X at -1 takes the yaw from 30 to 15, and the
        // pitch reaches -30, shown as 330.
        Assert.Equal(15f, t.localEulerAngles.y, 2);
        // One turn is unwound before clamping, and only one.
        Input.SetAxis("Mouse Y", 0);
        look.rotationY = -370;
        Engine.Frame();
        Assert.Equal(-10f, look.rotationY, 3);
        look.rotationY = -730;
        Engine.Frame();
        // -730 + 360 = -370 is still below the floor, so the clamp gives -60 rather than the -10 a
        // second unwind would give.
        Assert.Equal(-60f, look.rotationY);
        look.hideCursor = false;
        Engine.Frame();
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    /// <summary>
    /// Takes 2·acos of |dot| because q and -q are the same rotation. Min keeps rounding above 1
    /// from turning Acos into NaN.
    /// </summary>
    static float Angle(Quaternion a, Quaternion b) =>
        2 * Mathf.Rad2Deg * (float)Math.Acos(Math.Min(1f, Math.Abs(Quaternion.Dot(a, b))));

    /// <summary>Seconds until the next step starts its sound (infinity if none within 1.5 s).</summary>
    static float NextStep(AudioSource steps)
    {
        float from = Time.time;
        while (Time.time - from < 1.5f)
        {
            Engine.Frame();
            // A playhead under 1.5 frame times means the clip has only just started, so a step
            // that is still sounding from earlier is not counted twice.
            if (steps.isPlaying && steps.time < Engine.frameTime * 1.5f) return Time.time - from;
        }
        return float.PositiveInfinity;
    }

    [Fact]
    public void FootstepsKeepPaceAndRunningTiltsTheFlashlight()
    {
        var p = new Player();
        AudioSource steps = p.linda.AddComponent<AudioSource>();
        var feet = p.linda.AddComponent<Footsteps2>();
        feet.walkSounds = new[] { Build.Clip("step 1", 0.1f), Build.Clip("step 2", 0.1f) };
        feet.flashLight = p.controls.flashlight.transform;
        Quaternion level = feet.flashLight.localRotation;
        Input.SetButton("Forward", true);
        Assert.InRange(NextStep(steps), 0f, 0.05f);
        Assert.Contains(steps.clip, feet.walkSounds);
        // While walking, consecutive steps are expected 0.75–0.8 s apart.
        Assert.InRange(NextStep(steps), 0.75f, 0.8f);
        Input.SetButton("Run", true);
        Engine.Run(0.3f);
        // After 0.3 s of running, the flashlight must be tilted about 8° away from its starting
        // rotation.
        Assert.InRange(Angle(level, feet.flashLight.localRotation), 7.5f, 8.5f);
        // Waiting for the next step lines the following check up with the footstep timing.
        NextStep(steps);
        Engine.Run(0.3f);
        Assert.InRange(Angle(level, feet.flashLight.localRotation), 0f, 1f);
        // Running shortens the step interval to 0.1–0.15 s.
        Assert.InRange(NextStep(steps), 0.1f, 0.15f);
        feet.SendMessage("InTomb");
        // InTomb silences steps for the whole 1.5 s search window, and NotInTomb brings them back
        // within 0.45 s.
        Assert.Equal(float.PositiveInfinity, NextStep(steps));
        feet.SendMessage("NotInTomb");
        Assert.InRange(NextStep(steps), 0f, 0.45f);
    }
}
