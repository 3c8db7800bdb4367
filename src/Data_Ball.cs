/// <summary>
/// Plain holder for a ball's name, unlock distance, power values and reward.
/// </summary>
public class Data_Ball
{
	public string Name; 	 	 	
	public int UnlockDis; 	 	 	
	public float PowerShow; 	 	 	
	public float PowerHit; 	 	 	
	public float Reward; 	 	 	
}
