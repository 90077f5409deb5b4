/*
 * Turns comma-separated text assets into lists of UI and 3D effect placement records. Both methods
 * scan the text one character at a time with the same loop: characters gather into a cell until a
 * comma, the cell is stored into a running field chosen by its column index, and a line break adds
 * a record built from those running fields. The running fields are not reset between rows, so a
 * column that is not stored keeps the previous row's value. All parsing state is local, so nothing
 * carries over between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 必殺技制作アセットのUI、エフェクトデータCSV格納コードを供養
/// </summary>
class AppealObjctLoader : MonoBehaviour
{
    /// <summary>
    ///UIデータの格納
    /// </summary>
    internal List<MusicGameDefine.AppealWazaUIObj> ReadAppealUI(TextAsset text)
    {
        // Column layout per line: 0 is read but ignored, 1 prefab path, 2 parent canvas name, 3-5
        // position, 6-8 angle, 9-11 scale, 12 create time, 13 delete time; columns past 13 fall to
        // the default case.
        List<MusicGameDefine.AppealWazaUIObj> appealUIData = new List<MusicGameDefine.AppealWazaUIObj>();

        string TextLines = text.text;
        float CreateTime = 0;
        float DeleteTime = 0;

        string Prefab = string.Empty;
        string CanvasName = string.Empty;
        Vector3 Pos = Vector3.zero;
        Vector3 Angle = Vector3.zero;
        Vector3 Scale = Vector3.one;

        // Zero-based column of the cell being read; it goes back to 0 at every line break.
        int Element = 0;
        int Max = TextLines.Length;
        string Str = string.Empty;
        int i = 0;

        while (i < Max)
        {
            // Appends characters to Str until a comma or a line break. Str is null after each
            // stored cell, but adding a char to a null string gives just that char, so the next
            // cell starts fresh.
            for (; i < Max; Str += TextLines[i], i++)
            {

                if (TextLines[i] == ',')
                {
                    break;
                }
                else
                {
                    if ((TextLines[i] == '\n') || (TextLines[i] == '\r') || (TextLines[i].ToString() == "\r\n"))
                    {
                        // Element is still 0 on a blank line and on the '\n' of a "\r\n" pair,
                        // because the '\r' already reset it, so neither adds an empty record.
                        if (Element != 0)
                        {
                            // Vector3 is a struct, so each record gets its own copy of the running
                            // position, angle and scale.
                            MusicGameDefine.AppealWazaUIObj tempAppealUIObj = new MusicGameDefine.AppealWazaUIObj();
                            tempAppealUIObj.Path = Prefab;
                            tempAppealUIObj.ParentCanvasName = CanvasName;
                            tempAppealUIObj.Pos = Pos;
                            tempAppealUIObj.Angle = Angle;
                            tempAppealUIObj.Scale = Scale;
                            tempAppealUIObj.CreateTime = CreateTime;
                            tempAppealUIObj.DeleteTime = DeleteTime;
                            appealUIData.Add(tempAppealUIObj);
                        }

                        // The text after the last comma is dropped here before the switch sees it,
                        // so a value only counts when a comma follows it: "...,0.5,2.0\n" leaves
                        // DeleteTime unchanged, while "...,0.5,2.0,\n" sets it to 2.0.
                        Str = null;
                        Element = 0;
                        break;
                    }
                }
            }
            // Str is null only when the loop stopped at a line break, or at a comma with nothing
            // before it. An empty cell such as ",," skips the switch, but the else branch still
            // advances Element, so that column keeps its previous value.
            if (Str != null)
            {
                switch (Element)
                {
                    case 0:
                        break;
                    case 1:
                        Prefab = Str;
                        break;
                    case 2:
                        CanvasName = Str;
                        break;
                    case 3:
                        // float.Parse throws on an empty or malformed cell.
                        Pos.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 4:
                        Pos.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 5:
                        Pos.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 6:
                        Angle.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 7:
                        Angle.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 8:
                        Angle.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 9:
                        Scale.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 10:
                        Scale.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 11:
                        Scale.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 12:
                        CreateTime = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 13:
                        DeleteTime = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
                // i is moved past the comma that ended the cell.
                Element++;
                i++;
                Str = null;
            }
            else
            {
                // Counts the comma of an empty cell so later columns stay aligned. At a line break
                // the character is not a comma, so Element stays 0 for the new line.
                if (i < Max && TextLines[i] == ',')
                    Element++;
                Str = null;
                i++;
            }
        }

        // Records are added only at a line break, so a final line with no break after it is parsed
        // but not returned.
        return appealUIData;
    }

    /// <summary>
    ///3Dデータの格納
    /// </summary>
    internal List<MusicGameDefine.AppealWaza3DObj> ReadAppeal3D(TextAsset text, float addPosY = 0f)
    {
        // Column layout per line: 0 is ignored, 1 prefab path, 2 parent kind as an integer, 3 bone
        // name, 4-6 position, 7-9 angle, 10-12 scale, 13 create time, 14 delete time.
        List<MusicGameDefine.AppealWaza3DObj> appeal3DData = new List<MusicGameDefine.AppealWaza3DObj>();

        string TextLines = text.text;
        float CreateTime = 0;
        float DeleteTime = 0;

        string Prefab = string.Empty;
        MusicGameDefine.ParentObjct Parent = MusicGameDefine.ParentObjct.None;
        string BoneName = string.Empty;
        Vector3 Pos = Vector3.zero;
        Vector3 Angle = Vector3.zero;
        Vector3 Scale = Vector3.one;

        int Element = 0;
        int Max = TextLines.Length;
        string Str = string.Empty;
        int i = 0;

        while (i < Max)
        {
            for (; i < Max; Str += TextLines[i], i++)
            {

                if (TextLines[i] == ',')
                {
                    break;
                }
                else
                {
                    if ((TextLines[i] == '\n') || (TextLines[i] == '\r') || (TextLines[i].ToString() == "\r\n"))
                    {
                        if (Element != 0)
                        {
                            MusicGameDefine.AppealWaza3DObj tempAppealWazaObj = new MusicGameDefine.AppealWaza3DObj();
                            // ObjName is always empty in records built here.
                            tempAppealWazaObj.ObjName = string.Empty;
                            tempAppealWazaObj.Path = Prefab;
                            tempAppealWazaObj.ParentObj = Parent;
                            tempAppealWazaObj.ParentBoneName = BoneName;
                            tempAppealWazaObj.Pos = Pos;
                            tempAppealWazaObj.Angle = Angle;
                            tempAppealWazaObj.Scale = Scale;
                            tempAppealWazaObj.CreateTime = CreateTime;
                            tempAppealWazaObj.DeleteTime = DeleteTime;
                            appeal3DData.Add(tempAppealWazaObj);
                        }

                        Str = null;
                        Element = 0;
                        break;
                    }
                }
            }
            if (Str != null)
            {
                // Cells reach the switch in column order, so the parent kind from column 2 is
                // known before column 5 applies the vertical offset.
                switch (Element)
                {
                    case 0:
                        break;
                    case 1:
                        Prefab = Str;
                        break;
                    case 2:
                        // int.Parse throws on text that is not an integer; the number is cast to
                        // the enum unchecked.
                        Parent = (MusicGameDefine.ParentObjct)int.Parse(Str);
                        break;
                    case 3:
                        BoneName = Str;
                        break;
                    case 4:
                        Pos.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 5:
                        // Only Field-parented objects get the offset: with addPosY 1.5, a y cell
                        // of 2 gives Pos.y 3.5 for Field and 2 for any other parent.
                        if (Parent == MusicGameDefine.ParentObjct.Field)
                            Pos.y = float.Parse(Str, CultureInfo.InvariantCulture) + addPosY;
                        else
                            Pos.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 6:
                        Pos.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 7:
                        Angle.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 8:
                        Angle.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 9:
                        Angle.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 10:
                        Scale.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 11:
                        Scale.y = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 12:
                        Scale.z = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 13:
                        CreateTime = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 14:
                        DeleteTime = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    default:
                        break;
                }
                Element++;
                Str = null;
                i++;
            }
            else
            {
                if (i < Max && TextLines[i] == ',')
                    Element++;
                Str = null;
                i++;
            }
        }

        // As in ReadAppealUI, a final line without a line break after it is not returned.
        return appeal3DData;
    }
}
