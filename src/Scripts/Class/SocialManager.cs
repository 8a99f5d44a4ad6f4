using UnityEngine;

/// <summary>
/// Has no fields or members beyond its empty constructor.
/// </summary>
public class SocialManager {
	public SocialManager()
	{
	}
}
