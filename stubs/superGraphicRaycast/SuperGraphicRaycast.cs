// Stand-in for superGraphicRaycast (a small Unity utility library): the raycaster component the
// game adds to its front canvas, and the IPointerHitHandler interface it reports hits through.
// Headless there is no pointer to cast, so the component does nothing.
using UnityEngine;
using UnityEngine.EventSystems;

namespace superGraphicRaycast
{
    /// <summary>
    /// Implemented by objects that want to hear that a pointer hit them.
    /// </summary>
    public interface IPointerHitHandler
    {
        void OnPointerHit(BaseEventData eventData);
    }

    /// <summary>
    /// Raycaster of a canvas that tells the IPointerHitHandlers under the pointer about hits.
    /// </summary>
    public class SuperGraphicRaycast : MonoBehaviour
    {
    }
}
