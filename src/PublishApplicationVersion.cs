/*
 * Reads a version string at Start and passes it to publishVersion. The string comes from the first
 * line of the versionHash text resource when that resource exists, or from Application.version
 * otherwise.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class PublishApplicationVersion : MonoBehaviour
{
    public UnityEvent<string> publishVersion;

    void Start()
    {
        var versionHashFile = Resources.Load<TextAsset>("versionHash");
        string version;

        // Prefer custom file to get commit hash for versioning
        if (versionHashFile != null)
        {
            // Replace windows line endings
            string[] lines = versionHashFile.text.Replace("\r", "\n").Split("\n");

            version = lines[0];
        }
        else
        {
            version = Application.version;
        }

        // Format
        string[] split = version.Split('.');
        // Four or more dot parts are split after the third, so 1.2.3.4.abc becomes 1.2.3, a
        // newline, then 4.abc.
        if (split.Length >= 4)
            version = string.Join(".", split.Take(3)) + "\n" + string.Join(".", split.Skip(3));

        publishVersion.Invoke(version);
    }
}
