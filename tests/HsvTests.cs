/*
 * Tests ModelConfig's colour conversions used by the HSV sliders: ColorFromHSV takes hue in
 * degrees with saturation and value from 0 to 1, and ColorToHSV turns a colour back into those.
 * ColorToHSV gives hue -1 with saturation 0 for greys. It brings a negative hue back into range.
 */
using UnityEngine;
using Xunit;

// ModelConfig's HSV conversions behind the colour sliders.
public class HsvTests
{
    [Fact]
    public void RoundTripThroughEverySextant()
    {
        // The hues 15, 75, up to 315 put one sample in each 60-degree sextant.
        for (float h = 15; h < 360; h += 60) {
            Color c = ModelConfig.ColorFromHSV(h, 0.8f, 0.6f);
            ModelConfig.ColorToHSV(c, out float h2, out float s2, out float v2);
            Assert.Equal(h, h2, 3);
            Assert.Equal(0.8f, s2, 4);
            Assert.Equal(0.6f, v2, 4);
        }
        // At hue 90, with full saturation and value, red is half: (0.5, 1, 0).
        Assert.True(ModelConfig.ColorFromHSV(90, 1, 1) == new Color(0.5f, 1, 0));
    }

    [Fact]
    public void GreyHasNoHue()
    {
        ModelConfig.ColorToHSV(new Color(0.4f, 0.4f, 0.4f), out float h, out float s, out float v);
        Assert.Equal((-1f, 0f, 0.4f), (h, s, v));
        ModelConfig.ColorToHSV(Color.black, out h, out s, out v);
        Assert.Equal((-1f, 0f), (h, s));
    }

    [Fact]
    public void NegativeHueWrapsIntoRange()
    {
        // Red is the largest channel, so in the usual conversion the hue is (g - b) / (max - min)
        // × 60 = -30, and adding 360 gives 330.
        ModelConfig.ColorToHSV(new Color(1, 0, 0.5f), out float h, out _, out _);
        Assert.Equal(330f, h, 3);
    }
}
