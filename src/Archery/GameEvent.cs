/*
 * Event types: NEXT_ARROW has no payload, the others carry a float, int or bool.
 */
namespace Archery {
	public class GameEvent {

		public class NEXT_ARROW : EventBase {}

		public class GAME_FAIL : EventBaseArg<float> {}

		public class BALLOON_COIN : EventBaseArg<int> {}

		public class ARROW_COUNT : EventBaseArg<int> {}

		public class GAME_RESCUE : EventBaseArg<bool> {}

	}

}
