// Stand-in for the car controller's settings asset: only the two steering flags that PlayUI sets.
public class RCC_Settings
{
    public static RCC_Settings Instance = new RCC_Settings();
    public bool useSteeringWheelForSteering;
    public bool useAccelerometerForSteering;
}
