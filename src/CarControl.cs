/// <summary>
/// The car's on-screen pad: a joystick read as steering (x) and throttle (y).
/// </summary>
public class CarControl : Joystick {

    public float x { get { return joydelta.x; } }
    public float y { get { return joydelta.z; } }
}
