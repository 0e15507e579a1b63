/*
 * Loads like OverWorldScene, but LoadMap ends at once, so only HUD, league and shared setup still
 * happen.
 */
using System.Collections;
using System.Collections.Generic;

namespace Beldabex
{
    public class OverWorldStagingScene : OverWorldScene
    {
        public override IEnumerator LoadScene(Alvotia.ProgressDelegate progressDelegate = null)
        {
            return base.LoadScene(progressDelegate);
        }

        protected override IEnumerator LoadMap()
        {
            yield break;
        }
    }
}
