using UnityEngine;

/// <summary>
/// Loads the avatar and flag art shipped under Resources: avatars by name under Avatar/ (guest,
/// Facebook and robot avatars), flags by lower-case country code under NationalFlag/.
/// </summary>
public class ResourcesManager
{
    private static ResourcesManager _instance;

    public static ResourcesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ResourcesManager();
            }
            return _instance;
        }
    }

    // Null when the art is missing; the callers then leave the image as it was.
    public Sprite GetAvatar(string name)
    {
        return Resources.Load<Sprite>("Avatar/" + name);
    }

    public Sprite GetCountryTexture(string code)
    {
        return Resources.Load<Sprite>("NationalFlag/" + code);
    }
}
