using UnityEngine;

namespace MadLevelManager {
/// <summary>
/// Interface for a backend for MadLevelProfile class used to actually store the database.
/// Not very useful for external users.
/// </summary>
public interface IMadLevelProfileBackend {
    /// <summary>
    /// Start is listed first, suggesting it runs before any load or save; profiles are stored as
    /// one string value per profile name.
    /// </summary>
    void Start();
    string LoadProfile(string profileName);
    void SaveProfile(string profileName, string value);
    void Flush();
    bool CanWorkInEditMode();
}

}  // namespace
