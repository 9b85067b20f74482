/*
 * Internal reward contract: fills boxes, clears settings, grants rewards, handles video callbacks.
 */
using System.Collections.Generic;

namespace PickABoxMinigame {

    interface IReward {

        void SetRewardsToBoxes (List<IBox> boxesList);

        void NullifySettings ();

        void GiveRewardToUser (IBox box);

        void OnClick_Watch ();

        void OnVideoWatched ();

    }
}
