/// <summary>
/// The time step of the frame animations; 0 pauses them.
/// </summary>
public class EL_FrameAnimation
{
	private static float sTimeStep = 0.0f;

	public static void SetTimeStep(float iTimeStep)
	{
		sTimeStep = iTimeStep;
	}
}
