// Stand-in for TMPro.TextMeshProUGUI (text on a canvas) and TMPro.TextMeshPro (text in the world).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }

    // World-space text: never hit by EventSystem.RaycastAll.
    public class TextMeshPro : TMP_Text
    {
    }
}
