// The state of the device calibration: whether the calibration procedures or data changed since the device was calibrated
public static class Calibration
{
    public static bool RecalibrationNeeded { get; set; }
}
