/*
 * Playback controls: play, pause, stop, volume, mute, stepping, seeking by frame or position, and
 * reading the current place.
 */
namespace DirectShowLibrary
{
	interface IPlayer
	{
		void play();

		void pause();

		void stop();

		void setVolume(int value);

		int getVolume();

		void setMute(bool mute);

		void backward();

		void forward();

		void seek(long frame);

		void seek(double position);

		long getActualFrame();

		double getCurrentPosition();
	}
}
