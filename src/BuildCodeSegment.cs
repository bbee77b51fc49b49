/*
 * Turns the text of the attached TextMesh into a grid of sprite objects, each a destructible
 * physics tile, parented under a new "CodeParent" child. Start disables the component, so
 * BuildCode runs only when called directly. A '/' starts a new row, while spaces and characters
 * whose sprite equals leerzeichen only move the cursor along.
 */
using UnityEngine;

public class BuildCodeSegment : MonoBehaviour {

    public SpawnManagerEditor spawnManagerEditor;

    public int SnippetNr;

    public TextMesh textMesh;

    public void Start() {
        this.enabled = false;
    }

    public int curChar;

    public void BuildCode() {
        spawnManagerEditor = GameObject.FindWithTag("spawnManagerEditor").GetComponent<SpawnManagerEditor>();

        // Stops without building anything when the tagged object has no SpawnManagerEditor.
        if(spawnManagerEditor == null)return;



        textMesh = GetComponent<TextMesh>();

  

        GameObject snippContainer = new GameObject();
        snippContainer.name = "CodeParent";
        snippContainer.transform.SetParent(transform);

        snippContainer.transform.SetLocalPosition(0, 0);

        // Layout cursor in local units: each column is 0.75 wide and each row is 1 lower.
        float x = 0f, y = 0f;
        char chartemp;

        var code = textMesh.text;

        for (int i = 0; i < code.Length; i++) {
            chartemp = code[i];
        
            // For example, with "ab/c", a sits at (0,0) and b at (0.75,0); then '/' sets x=-0.75
            // and y=-1, so c sits at (-0.75,-1).
            if (chartemp == ('/')) {
                y -= 1;
                x = -0.75f;  
            }
            else if (chartemp == (' ')) {
                x += 0.75f;
            }
            else {
                var sprite = spawnManagerEditor.GetSpriteOfChar(chartemp);

                // A character mapped to leerzeichen creates no object but still takes up one
                // column.
                if (sprite != spawnManagerEditor.leerzeichen) {

                    var go = new GameObject();
                    go.transform.SetParent(snippContainer.transform);
                    go.transform.SetLocalPosition(x, y);
                    go.name = "code: "+ chartemp.ToString();

                    SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
                    sr.sprite = sprite;

                    
                    var codeTile = go.AddComponent<CodeTile>();
                    codeTile.hp = 1f;
                    codeTile.instantDestroy = true;

                    BoxCollider2D bc = go.AddComponent<BoxCollider2D>();
                    // At 0.7 the collider is narrower than the 0.75 spacing, which leaves a small
                    // gap between neighbouring tiles.
                    bc.size = new Vector2(0.7f, 0.7f);
                    bc.isTrigger = false;


                    var rb = go.AddComponent<Rigidbody2D>();
                    // With no gravity, the tiles stay in place until something pushes them.
                    rb.gravityScale = 0;
                    rb.mass = 0.3f;

                    go.layer = 10;

                    x += 0.75f;
                }
                else {

                    x += 0.75f;
                }

            }
        }
    }

}
