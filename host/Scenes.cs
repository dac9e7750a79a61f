// The scene table: each scene the code loads, its objects and the game scripts they carry. The scene
// builder of the stand-in engine makes them and fills the scripts' serialized fields.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static void Register()
        {
            SceneBuilder.Register("Start",
                new SceneObject("UI Root", typeof(UIRoot)),
                new SceneObject("UI Root/Camera", typeof(Camera), typeof(UICamera), typeof(SelriRexCamera)),
                new SceneObject("UI Root/Camera/Start", typeof(UIStart)),
                new SceneObject("UI Root/Camera/Start/startBtn", typeof(UIImageButton), typeof(BoxCollider)),
                new SceneObject("UI Root/Camera/Start/m_GeneralTip", typeof(GeneralTip)));
        }
    }
}
