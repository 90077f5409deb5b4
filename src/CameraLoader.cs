/*
 * Parses comma-separated camera text into CameraData records, one per line. Each line has twelve
 * fixed columns, followed by a variable tail of camera-animation triples and 14-cell effect
 * blocks. The first two columns give how many of each follow. They size temporary arrays that the
 * tail cells fill by counting position, and a line break copies the completed groups into a new
 * record. Position, angle, view, speed and target carry over between lines when a line does not
 * store them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 必殺技制作アセットのカメラ格納コードを供養
/// </summary>
class CameraLoader : MonoBehaviour
{
    /// <summary>
    /// カメラ格納
    /// </summary>
    internal List<MusicGameDefine.CameraData> CreateCamera(TextAsset text, float addPosY = 0f)
    {
        // Fixed columns: 0 animation count, 1 effect count, 2 number used as the record ID, 3-5
        // position, 6-8 angle, 9 view, 10 speed, 11 target; every cell after that belongs to the
        // tail.
        List<MusicGameDefine.CameraData> cameraData = new List<MusicGameDefine.CameraData>();

        string TextLines = text.text;
        Vector3 Pos = Vector3.zero;
        Vector3 Angle = Vector3.zero;
        int AnimNum = 0;
        // Tail cells stored as animation data on the current line; AnimMaxNum holds three times
        // the animation count as the limit.
        int AnimKeyNum = 0;
        int AnimMaxNum = 0;
        // EffectMaxNum is fourteen times the effect count; EffectNum counts effect cells stored on
        // the current line.
        int EffectMaxNum = 0;
        int EffectNum = 0;

        int[] tempCamAnimNum = null;
        string[] tempCamAnimName = null;
        float[] tempCamAnimBornTime = null;

        string[] tempEffectPath = null;
        Vector3[] tempEffectPos = null;
        Vector3[] tempEffectAngle = null;
        Vector3[] tempEffectScale = null;
        int[] tempEffectChildNum = null;
        string[] tempEffectChildName = null;
        float[] tempEffectBornTime = null;
        float[] tempEfectLifeTime = null;

        // Defaults used until a line sets them: field of view 60 and target -1.
        float View = 60f;
        float Speed = 0f;
        int Target = -1;

        int Element = 0;
        int i = 0;
        int Max = TextLines.Length;
        string Str = string.Empty;

        while (i < Max)
        {
            for (; i < Max; Str += TextLines[i], i++)
            {
                if (TextLines[i] == ',') { break; }
                else
                {
                    if ((TextLines[i] == '\n') || (TextLines[i] == '\r') || (TextLines[i].ToString() == "\r\n"))
                    {
                        // Element is 0 on blank lines and on the '\n' of a "\r\n" pair, so no
                        // empty record is added.
                        if (Element != 0)
                        {
                            MusicGameDefine.CameraData tempCameraData = new MusicGameDefine.CameraData();
                            tempCameraData.ID = string.Format("{0}", AnimNum);
                            tempCameraData.pos = Pos;
                            tempCameraData.angle = Angle;
                            tempCameraData.view = View;
                            tempCameraData.speed = Speed;
                            tempCameraData.target = Target;
                            // Integer division keeps only complete triples: with 7 animation cells
                            // read, 2 entries are added.
                            for (int a = 0; a < AnimKeyNum / 3; a++)
                            {
                                MusicGameDefine.CameraAnim tempCameraAnimData = new MusicGameDefine.CameraAnim();
                                tempCameraAnimData.anim_number = tempCamAnimNum[a];
                                tempCameraAnimData.anim_name = tempCamAnimName[a];
                                tempCameraAnimData.anim_borntime = tempCamAnimBornTime[a];
                                tempCameraData.camanim.Add(tempCameraAnimData);
                            }
                            // Likewise only complete 14-cell effect blocks are added.
                            for (int a = 0; a < EffectNum / 14; a++)
                            {
                                MusicGameDefine.CameraEffect tempCEEffectData = new MusicGameDefine.CameraEffect();
                                tempCEEffectData.effct_path = tempEffectPath[a];
                                tempCEEffectData.effect_pos = tempEffectPos[a];
                                tempCEEffectData.effect_angle = tempEffectAngle[a];
                                tempCEEffectData.effect_scale = tempEffectScale[a];
                                tempCEEffectData.effect_child_number = tempEffectChildNum[a];
                                tempCEEffectData.effect_child_name = tempEffectChildName[a];
                                tempCEEffectData.effect_borntime = tempEffectBornTime[a];
                                tempCEEffectData.effect_lifetime = tempEfectLifeTime[a];
                                tempCameraData.cameffect.Add(tempCEEffectData);
                            }
                            cameraData.Add(tempCameraData);
                        }

                        // The text after the last comma is dropped, so the final cell of a line
                        // needs a trailing comma to count. The counters reset here, but the arrays
                        // stay as they are until the next line's columns 0 and 1 replace them.
                        Str = null;
                        Element = 0;
                        AnimKeyNum = 0;
                        EffectNum = 0;
                        break;
                    }
                }
            }
            // Unlike the UI loader, an empty cell such as ",," never reaches this branch and
            // advances no counter, so it does not count as a column.
            if (Str != null)
            {
                switch (Element)
                {
                    case 0:
                        // int.Parse throws on non-integer text. An animation count of 2 gives
                        // arrays of length 2 and a limit of 6 tail cells.
                        AnimMaxNum = int.Parse(Str);
                        tempCamAnimNum = new int[AnimMaxNum];
                        tempCamAnimName = new string[AnimMaxNum];
                        tempCamAnimBornTime = new float[AnimMaxNum];
                        AnimMaxNum = AnimMaxNum * 3;
                        break;

                    case 1:
                        // Each effect takes 14 cells: an effect count of 1 gives arrays of length
                        // 1 and a limit of 14 cells.
                        EffectMaxNum = int.Parse(Str);
                        tempEffectPath = new string[EffectMaxNum];
                        tempEffectPos = new Vector3[EffectMaxNum];
                        tempEffectAngle = new Vector3[EffectMaxNum];
                        tempEffectScale = new Vector3[EffectMaxNum];
                        tempEffectChildNum = new int[EffectMaxNum];
                        tempEffectChildName = new string[EffectMaxNum];
                        tempEffectBornTime = new float[EffectMaxNum];
                        tempEfectLifeTime = new float[EffectMaxNum];
                        EffectMaxNum = EffectMaxNum * 14;
                        break;

                    case 2:
                        AnimNum = int.Parse(Str);
                        break;
                    case 3:
                        Pos.x = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 4:
                        // addPosY is added to the y position of every camera line.
                        Pos.y = float.Parse(Str, CultureInfo.InvariantCulture) + addPosY;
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
                        View = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 10:
                        Speed = float.Parse(Str, CultureInfo.InvariantCulture);
                        break;
                    case 11:
                        Target = int.Parse(Str);
                        break;
                    default:
                        break;
                }
                // Element stops rising at 12, so every later cell lands here. With 2 animations
                // and 1 effect, cells 12-17 are triples and cells 18-31 are the effect block.
                if (Element > 11)
                {
                    // Cell k of the animation tail goes to slot k / 3 as number, name or birth
                    // time by k % 3; e.g. k = 4 stores the name of the second entry.
                    if (AnimMaxNum != 0 && AnimKeyNum != AnimMaxNum)
                    {
                        // camanim格納
                        if (AnimKeyNum % 3 == 0)
                        {
                            tempCamAnimNum[AnimKeyNum / 3] = int.Parse(Str);
                        }

                        if (AnimKeyNum % 3 == 1)
                        {
                            tempCamAnimName[AnimKeyNum / 3] = Str;
                        }

                        if (AnimKeyNum % 3 == 2)
                        {
                            tempCamAnimBornTime[AnimKeyNum / 3] = float.Parse(Str, CultureInfo.InvariantCulture);
                        }
                    }

                    // Effect cells are taken only after all animation cells. While the last
                    // animation cell is stored, AnimKeyNum has not yet been incremented, so that
                    // cell is not also read as an effect.
                    if (EffectMaxNum != 0 && EffectNum != EffectMaxNum && AnimKeyNum == AnimMaxNum)
                    {
                        // effect格納
                        if (EffectNum % 14 == 0)
                        {
                            // Effect cell order within a block: path, position x-z, angle x-z,
                            // scale x-z, child number, child name, birth time, lifetime.
                            tempEffectPath[EffectNum / 14] = Str;
                        }

                        if (EffectNum % 14 == 1)
                        {
                            tempEffectPos[EffectNum / 14].x = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 2)
                        {
                            tempEffectPos[EffectNum / 14].y = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 3)
                        {
                            tempEffectPos[EffectNum / 14].z = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 4)
                        {
                            tempEffectAngle[EffectNum / 14].x = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 5)
                        {
                            tempEffectAngle[EffectNum / 14].y = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 6)
                        {
                            tempEffectAngle[EffectNum / 14].z = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 7)
                        {
                            tempEffectScale[EffectNum / 14].x = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 8)
                        {
                            tempEffectScale[EffectNum / 14].y = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 9)
                        {
                            tempEffectScale[EffectNum / 14].z = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 10)
                        {
                            tempEffectChildNum[EffectNum / 14] = int.Parse(Str);
                        }

                        if (EffectNum % 14 == 11)
                        {
                            tempEffectChildName[EffectNum / 14] = Str;
                        }

                        if (EffectNum % 14 == 12)
                        {
                            tempEffectBornTime[EffectNum / 14] = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        if (EffectNum % 14 == 13)
                        {
                            tempEfectLifeTime[EffectNum / 14] = float.Parse(Str, CultureInfo.InvariantCulture);
                        }

                        // Stops at EffectMaxNum, so cells beyond the declared blocks are ignored.
                        EffectNum++;
                    }

                    // Also stops at its limit, which is what allows the effect condition above to
                    // become true.
                    if (AnimKeyNum != AnimMaxNum)
                    {
                        AnimKeyNum++;
                    }
                }
                else
                {
                    // Only the fixed columns 0-11 advance Element.
                    Element++;
                }

                Str = null;
                i++;
                continue;
            }

            // Reached for empty cells and line breaks; the separator is skipped without counting a
            // column.
            Str = null;
            i++;
        }

        // A final line with no line break after it is parsed but not returned.
        return cameraData;
    }
}
