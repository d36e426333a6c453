// Stand-in for TextMeshPro: a text label with a colour, which nothing draws.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text;
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
