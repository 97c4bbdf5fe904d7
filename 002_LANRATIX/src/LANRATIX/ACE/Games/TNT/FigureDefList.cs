/*
 * Builds figure outlines from a hierarchy of child objects under this one: each child that has a
 * UISprite is a figure, that figure's children are paths, and each path's children are vertices.
 * Get first collects the sprite children in order, then turns each one into a FigureDef holding
 * its name and its paths as vertex positions scaled by the sprite height. Awake hides the
 * hierarchy so it can be edited in the engine but not shown; Get only walks transforms, so it
 * still reads the hidden children.
 */
using LANRATIX.ACE.Core;
using UnityEngine;
using JetBrains.Annotations;

namespace LANRATIX.ACE.Games.TNT
{
    using LANRATIX.ACE.Games.TNT.Drawing;


    [ExecuteInEditMode]
    public class FigureDefList : BaseComponent
    {
        #region --- Unity Events ---

        // OVERRIDDEN from BaseComponent
        protected override void Awake()
        {
            base.Awake();

            // set it hidden for in-engine editing
            gameObject.SetActive(false);
        }

        #endregion

        #region --- API ---

        [Pure]
        public FigureDef[] Get()
        {
            var figures = DetectFigures();
            return ExtractFiguresInfo( figures );
        }

        #endregion

        #region --- Internal Logic ---

        [Pure]
        private System.Collections.Generic.List< UISprite > DetectFigures()
        {
            var list = new System.Collections.Generic.List< UISprite >();

            // Figures keep the sibling order of the children, and children without a UISprite are
            // skipped rather than causing an error.
            for ( int i = 0; i < transform.childCount; ++i )
            {
                var child = transform.GetChild ( i );
                var sprite = child.GetComponent<UISprite>();

                if ( sprite == null )
                {
                    continue;
                }

                list.Add ( sprite );
            }

            return list;
        }

        [Pure]
        private FigureDef[] ExtractFiguresInfo(System.Collections.Generic.List<UISprite> figures)
        {
            // The array is sized to match the filtered list, and arrPos fills it in list order.
            var arr = new FigureDef[figures.Count];
            int arrPos = 0;

            foreach ( var figure in figures )
            {
                var info = new FigureDef();
                info.name = figure.name;

                var trans = figure.transform;
                float spriteHeight = figure.height;
                
                int vertices = 0;
                
                // There is one array per path child, and a path with no children gives an empty
                // vertex array.
                info.paths = new Vector2[trans.childCount][];

                for ( int p = 0; p < trans.childCount; ++p )
                {
                    var path = trans.GetChild ( p );
                    info.paths[p] = new Vector2[path.childCount];
                    
                    for ( int v = 0; v < path.childCount; ++v )
                    {
                        var vertex = path.GetChild ( v );
                        // Dividing by the sprite height makes coordinates independent of size, and
                        // the Vector2 conversion drops z. For example, a vertex at (50, 100) on a
                        // sprite 200 high becomes (0.25, 0.5). The height must be non-zero for the
                        // coordinates to be finite.
                        info.paths[p][v] = vertex.localPosition / spriteHeight;

                        vertices += 1;
                    }
                }

                DebugX.LogFormat ( "Parsed Figure [{0}]\n    Paths: {1}\n    Vertices: {2}", info.name, info.paths.Length, vertices );

                arr[ arrPos++ ] = info;
            }

            return arr;
        }
        
        #endregion
    }
}
