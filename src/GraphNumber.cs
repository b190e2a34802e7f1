/// <summary>
/// Draws an integer with IMGUI from a strip texture of ten equal-width digit glyphs, optionally
/// inserting a separator texture. SetDraw sets position and anchor. SetNumber or SetNumberToDraw
/// splits the number into digit indices. DrawNumber, called during OnGUI after both, lays them out
/// in 1024x768 units scaled by CsGUI.
/// </summary>
public class GraphNumber
{
    UnityEngine.Texture2D numberTex;
    UnityEngine.Texture2D dotTex;
    float charWidth;
    float charHeight;
    float startX;
    float startY;
    GraphNumberAnchor anchor;

    int[] numbers;

    public GraphNumber(UnityEngine.Texture2D number, UnityEngine.Texture2D dot = null)
    {
        numberTex = number;
        dotTex = dot;
        // Glyph width is a tenth of the strip, so digit n occupies UV x from 0.1n to 0.1n+0.1.
        charWidth = numberTex.width * 0.1f;
        charHeight = numberTex.height;
    }

    public void SetDraw(float x, float y, GraphNumberAnchor anchor = GraphNumberAnchor.RightTop)
    {
        this.startX = x;
        this.startY = y;
        this.anchor = anchor;

    }

    public void SetNumber(int number)
    {
        char[] digits = number.ToString().ToCharArray();
        numbers = new int[digits.Length];
        for (int i = 0; i < numbers.Length; i++)
        {
            // Subtracting 48, the character code of '0', gives each digit's value; a minus sign
            // would give -3.
            numbers[i] = digits[i] - 48;

        }
    }

    /// <summary>
    /// Unlike SetDraw, this keeps the previously set anchor.
    /// </summary>
    public void SetNumberToDraw(float x, float y, int number)
    {
        this.startX = x;
        this.startY = y;
        char[] digits = number.ToString().ToCharArray();
        numbers = new int[digits.Length];
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i] = digits[i] - 48;
        }
    }

    public void DrawNumber()
    {
        float nextX = 0;
        switch (anchor)
        {
            case GraphNumberAnchor.RightTop:
                // Example: 5 digits, charWidth 20 and startX 300 start drawing at 200, then one
                // separator width further left.
                nextX = startX - numbers.Length * charWidth;
                if (numbers.Length > 4 && dotTex)
                    nextX -= dotTex.width;
                break;
            case GraphNumberAnchor.LeftTop:
                nextX = startX;
                break;
            case GraphNumberAnchor.MiddleTop:
                nextX = startX - numbers.Length * charWidth * 0.5f;
                break;
        }
        for (int i = 0; i < numbers.Length; i++)
        {
            // Separators split the digits into groups of four from the right: 123456789 draws as
            // 1, 2345, 6789 with two separators.
            if (dotTex && i != 0 && (numbers.Length - i) % 4 == 0)
            {
                UnityEngine.GUI.DrawTexture(CsGUI.CRect(nextX, startY, dotTex.width, charHeight, UIRelative.AllRelative), dotTex);
                nextX += dotTex.width;
            }
            UnityEngine.GUI.DrawTextureWithTexCoords(CsGUI.CRect(nextX, startY, charWidth, charHeight, UIRelative.AllRelative), numberTex,
                                    new UnityEngine.Rect(0.1f * numbers[i], 0, 0.1f, 1));
            nextX += charWidth;
        }

    }
}
