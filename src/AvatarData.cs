using System;

[Serializable]
public class AvatarData
{
	public string id;
	// Resources path of the avatar's sprite.
	public string imagePath;
}
