public delegate void Void_Int_Delegate (int value);

public delegate void Void_Float_Delegate (float value);

/// <summary>
/// How well a swing was timed.
/// </summary>
public enum EularEvaluation
{
	Normal,
	Great,
	Perfect
}
