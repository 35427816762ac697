/// <summary>
/// The player's driving input as the race reads it (InGamingControl.mOperationControl): the
/// on-screen control mode (UIOperationBase) in use.
/// </summary>
public interface IOperationControl
{
    float GetHorizontalValue();

    float GetBrakeValue();

    float GetGasValue();

    bool GetNitrogenValue();

    EOperationMode GetOperationMode();
}
