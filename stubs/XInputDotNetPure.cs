// Stand-in for the XInputDotNet gamepad library (XInputDotNetPure), which can't be had here: no
// device is read. It holds each pad's state, which the host sets, and each pad's last motor
// values, which the host reads.
namespace XInputDotNetPure {

	public enum PlayerIndex { One, Two, Three, Four }

	public enum ButtonState { Released, Pressed }

	public struct GamePadThumbSticks {
		public StickValue Left;

		public struct StickValue {
			public float X, Y;
		}
	}

	public struct GamePadButtons {
		public ButtonState A, B, Start;
	}

	public struct GamePadState {
		public GamePadThumbSticks ThumbSticks;
		public GamePadButtons Buttons;
	}

	public static class GamePad {
		public static GamePadState[] States = new GamePadState[4];
		public static (float Left, float Right)[] Vibrations = new (float, float)[4];

		public static GamePadState GetState (PlayerIndex playerIndex) {
			return States[(int)playerIndex];
		}

		public static void SetVibration (PlayerIndex playerIndex, float leftMotor, float rightMotor) {
			Vibrations[(int)playerIndex] = (leftMotor, rightMotor);
		}
	}
}
