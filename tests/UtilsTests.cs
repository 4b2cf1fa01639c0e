/*
 * Checks that utils.MakeHSB and utils.MakeColor undo each other, within 1e-4 per channel, and that
 * hue comes out on a 0..1 scale.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UtilsTests
{
    // The player colour property is sent as HSB and made back into a colour.
    [Fact]
    public void HsbRoundTripGivesTheColourBack()
    {
        // Grey and black are included because their hue (and, for black, saturation) is undefined
        // in HSB.
        Color[] colours = { Color.red, new Color(0.2f, 0.9f, 0.4f), new Color(0.1f, 0.3f, 0.8f), new Color(0.9f, 0.1f, 0.6f), new Color(0.5f, 0.5f, 0.5f), Color.black };
        foreach (Color c in colours)
        {
            Color back = utils.MakeColor(utils.MakeHSB(c));
            Assert.True(Mathf.Abs(back.r - c.r) < 1e-4f && Mathf.Abs(back.g - c.g) < 1e-4f && Mathf.Abs(back.b - c.b) < 1e-4f, c + " came back as " + back);
        }
        Vector3 hsb = utils.MakeHSB(new Color(0f, 1f, 0f));
        // Pure green sits at 120 of 360 degrees, so its hue is 1/3, checked to 4 decimal places.
        Assert.Equal(1f / 3f, hsb.x, 4);
    }
}
