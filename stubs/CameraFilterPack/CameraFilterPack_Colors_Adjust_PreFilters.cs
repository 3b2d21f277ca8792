// Stand-in for Camera Filter Pack's colour-adjust image effect (global namespace): a component that
// is switched on and off; nothing is rendered.
using UnityEngine;

public class CameraFilterPack_Colors_Adjust_PreFilters : MonoBehaviour { }
