/*
 * Converts font settings between GameFontInfo objects held in public fields of an AppResources
 * instance and a JSON form, with colours stored as "#AARRGGBB" hex strings. ParseFontsToJson uses
 * reflection to find every public field whose value is a GameFontInfo. It keys one JSON object per
 * field name and writes the result to DownloadFontsJson.json in the working directory.
 * LoadFontsFromJson walks the same fields and looks each one up by name, so a file written by the
 * first method can be read back by the second. Both swallow per-field exceptions, so one bad field
 * never stops the others.
 */
using System;
using UnityEngine;
using System.IO;
using System.Reflection;
using LitJson;

namespace AssemblyCSharp
{
public static class GameFontInfoUtility
{
    /// <summary>
    /// Each channel, expected in 0..1, is scaled to 0..255, truncated, formatted as uppercase hex
    /// and left-padded to two digits, in alpha, red, green, blue order. For example a=1, r=0.5,
    /// g=0, b=0 gives 255, 127, 0, 0 and "#FF7F0000".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        int a = (int)(color.a * 255);
        int r = (int)(color.r * 255);
        int g = (int)(color.g * 255);
        int b = (int)(color.b * 255);
        return string.Format("#{0}{1}{2}{3}",
            (a.ToString("X").Length == 1) ? "0" + a.ToString("X") : a.ToString("X"),
            (r.ToString("X").Length == 1) ? "0" + r.ToString("X") : r.ToString("X"),
            (g.ToString("X").Length == 1) ? "0" + g.ToString("X") : g.ToString("X"),
            (b.ToString("X").Length == 1) ? "0" + b.ToString("X") : b.ToString("X")
            );
    }

    /// <summary>
    /// Reverses ColorToHex: each byte of the ARGB word is masked, shifted down and divided by 255.
    /// For example 0xFF7F0000 gives a=1, r=127/255≈0.498, g=0, b=0; the 0.5 that produced it is not
    /// recovered exactly.
    /// </summary>
    public static Color HexToColor(uint argb)
    {
        float a = (float)((argb & 0xff000000u) >> 24) / 255;
        float r = (float)((argb & 0xff0000) >> 16) / 255;
        float g = (float)((argb & 0xff00) >> 8) / 255;
        float b = (float)(argb & 0xff) / 255;
        return new Color(r, g, b, a);
    }

    public static void ParseFontsToJson(AppResources res)
    {
        FieldInfo[] fields = res.GetType().GetFields();
        JsonData result = new JsonData();
        // Fields that are null or hold another type are skipped; a field that throws while being
        // read or converted is left out of the output without any message.
        foreach (FieldInfo item in fields)
        {
            try
            {
                var obj = item.GetValue(res);

                if (obj is GameFontInfo)
                {
                    var fontInfo = obj as GameFontInfo;
                    var vals = new JsonData();

                    vals["FontName"] = fontInfo.FontName;
                    vals["Size"] = fontInfo.Size;
                    vals["BigSize"] = fontInfo.BigSize;
                    vals["color"] = ColorToHex(fontInfo.color);
                    vals["selectedColor"] = ColorToHex(fontInfo.selectedColor);
                    vals["SecondaryColor"] = ColorToHex(fontInfo.SecondaryColor);

                    result[item.Name] = vals;
                }
            }
            catch (Exception)
            {
            }
        }

        // The relative path resolves against the process working directory, and an existing file
        // there is overwritten.
        StreamWriter writer = new StreamWriter("DownloadFontsJson.json");
        writer.WriteLine(result.ToJson());
        writer.Close();
    }

    public static void LoadFontsFromJson(JsonData json, AppResources res)
    {
        FieldInfo[] fields = res.GetType().GetFields();
        foreach (FieldInfo item in fields)
        {
            try
            {
            // Any missing key, unparsable number or bad hex string throws inside the try and is
            // swallowed. Because fontInfo is the same object stored in the field, properties
            // assigned before the failure keep their new values.
            var obj = item.GetValue(res);

            if (obj is GameFontInfo)
            {
                var fontInfo = obj as GameFontInfo;

                fontInfo.FontName = json[item.Name]["FontName"].ToString();
                fontInfo.Size = int.Parse(json[item.Name]["Size"].ToString());
                fontInfo.BigSize = int.Parse(json[item.Name]["BigSize"].ToString());
                // The leading "#" is stripped and the rest is parsed as base-16 into the ARGB word
                // that HexToColor expects.
                fontInfo.color = HexToColor(Convert.ToUInt32(json[item.Name]["color"].ToString().Replace("#", string.Empty), 16));
                fontInfo.selectedColor = HexToColor(Convert.ToUInt32(json[item.Name]["selectedColor"].ToString()
                    .Replace("#", string.Empty), 16));
                fontInfo.SecondaryColor = HexToColor(Convert.ToUInt32(json[item.Name]["SecondaryColor"].ToString()
                    .Replace("#", string.Empty), 16));

                item.SetValue(res, fontInfo);
            }
            }
            catch (Exception)
            {
            }
        }
    }
}
}
