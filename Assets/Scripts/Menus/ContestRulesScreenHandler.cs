/*
 * Pages through the contest rules one image per page, loading textures named rules_01, rules_02
 * and so on from Resources into the ContestRulesImage texture.
 */
using Domain;
using UnityEngine;

public class ContestRulesScreenHandler : PageScreenHandler {
    private bool haveSetShader;

    public override string GetScreenName() {
        return "ContestRules";
    }

    public override void ShowData(object obj = null) {
        ShowDataPage(0);
    }

    public override void ShowDataPage(int startPos) {
        MaxNum = 11;
        NumPerPage = 1;

        // Start is clamped to 0 through MaxNum, and StartPos is set before any later lookup can
        // return.
        if (startPos < 0) {
            startPos = 0;
        }
        else if (startPos > MaxNum) {
            startPos = MaxNum;
        }
        StartPos = startPos;

        var num = (StartPos + 1).ToString();
        // Page names use two digits: StartPos 0 loads "rules_01", StartPos 9 loads "rules_10".
        if (StartPos + 1 < 10) {
            num = "0" + num;
        }
        var contestPic = "rules_" + num;

        if (gs == null || gs.fact == null) {
            return;
        }

        var obj = Resources.Load(contestPic);
        var tex = obj as Texture;
        if (tex == null) {
            return;
        }
        // A negative mip bias picks sharper mip levels for the rules text.
        tex.mipMapBias = -1f;

        var parent = GetParent();
        var uiTexture = GameObjectUtils.GetComponentNamed<UITexture>(parent, "ContestRulesImage");
        if (uiTexture == null) {
            return;
        }

        // The shader is set once; if Shader.Find returned null the flag stays false and the next
        // page tries again.
        if (!haveSetShader) {
            var shdrName = "Unlit/Transparent";
            if (uiTexture.renderer != null && uiTexture.renderer.material != null) {
                try {
                    uiTexture.renderer.material.shader = Shader.Find(shdrName);
                    if (uiTexture.renderer.material.shader != null) {
                        haveSetShader = true;
                    }
                }
                catch (System.Exception ex) {
                    Debug.Log("Failed to set shader: " + ex.Message);
                }
            }
        }

        uiTexture.mainTexture = tex;
        // Releases earlier pages' textures that are no longer referenced.
        Resources.UnloadUnusedAssets();
        ShowPrevNextButtons();
    }
}
