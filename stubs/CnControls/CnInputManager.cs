// Plain stand-in for the touch joystick asset (CnControls): each axis reads the value the host last set
// for it, 0 when none.
using System.Collections.Generic;

namespace CnControls;

public static class CnInputManager
{
    static readonly Dictionary<string, float> axes = new();
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    public static void SetAxis(string axisName, float value) => axes[axisName] = value;
}
