namespace Alvotia
{
    /// <summary>
    /// A controller that takes turns controlling a ControllableCamera2D.
    /// </summary>
    public interface ICameraController2D
    {
        void OnCameraControlStart();
        void OnCameraControlStop();
    }
}
