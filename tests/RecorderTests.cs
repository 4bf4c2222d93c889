/*
 * Tests the recorder scene against a synthetic microphone. MicInput writes a 7 s sine tone as a
 * WAV file whose path is put in MIC_INPUT. Saved reads RecodeAudio.wav back from the data folder
 * as 16-bit samples after a 44-byte header. The tests check the fixed 5 s file length, the
 * automatic stop, reloading the saved clip, playback on swings and the idle announcement.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RecorderTests
{
	/// <summary>A 16-bit mono WAV at 44100 Hz of a tone, 7 s long, for the microphone to hear.</summary>
	static short[] MicInput(string path)
	{
		// There are 44100 × 7 = 308700 samples with amplitude 10000, so every value fits in a
		// short.
		short[] samples = Enumerable.Range(0, 44100 * 7).Select(i => (short)(10000 * Math.Sin(i * 0.05))).ToArray();
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			// The header holds the RIFF size (36 plus the data bytes), a 16-byte fmt chunk with
			// PCM format 1, one channel, 44100 Hz, byte rate 88200 = 44100 × 2, block align 2 and
			// 16 bits, and then the data chunk size.
			w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
			w.Write("data".ToCharArray()); w.Write(samples.Length * 2);
			foreach (short s in samples) w.Write(s);
		}
		return samples;
	}

	static short[] Saved(Game game)
	{
		byte[] bytes = File.ReadAllBytes(Path.Combine(game.DataPath, "RecodeAudio.wav"));
		// This assumes a 44-byte header, so a file of 441044 bytes yields (441044 − 44) / 2 =
		// 220500 samples.
		return Enumerable.Range(0, (bytes.Length - 44) / 2).Select(i => BitConverter.ToInt16(bytes, 44 + i * 2)).ToArray();
	}

	static Game Recorder(string bands = null)
	{
		// MIC_INPUT is set and the tone written after the Game is built but before any recording
		// starts.
		string mic = Path.GetTempFileName();
		Game game = new Game(null, bands);
		Environment.SetEnvironmentVariable("MIC_INPUT", mic);
		MicInput(mic);
		return game;
	}

	[Fact]
	public void RecordingIsSavedAndReloadedOnTheNextVisit()
	{
		Game game = Recorder().Do("load Recorder", "wait 3.5");
		Assert.False(game.Find<RecorderManager>().descriptionView.activeSelf);
		game.Do("click RecorderManager.RecordButtonDown", "wait 2", "click RecorderManager.RecordButtonUp");

		// Calling MicInput again rewrites the same file and returns the same samples, which are
		// the reference to compare against.
		short[] heard = MicInput(Environment.GetEnvironmentVariable("MIC_INPUT")), saved = Saved(game);
		// The file always holds 5 × 44100 = 220500 samples, however long the button was held.
		Assert.Equal(5 * 44100, saved.Length);
		// Trailing zeros are the unrecorded rest, so a 2 s hold leaves about 88200 recorded
		// samples, allowing ±2000.
		int recorded = saved.Length - saved.Reverse().TakeWhile(s => s == 0).Count();
		Assert.InRange(recorded, 44100 * 2 - 2000, 44100 * 2 + 2000);
		// Every 997th recorded sample must match the tone to within one step.
		for (int i = 0; i < recorded; i += 997) Assert.InRange(saved[i] - heard[i], -1, 1);

		game.Do("load Home", "load Recorder", "wait 0.1");
		RecorderManager manager = game.Find<RecorderManager>();
		Assert.True(manager.playButton.activeSelf);
		Assert.False(manager.noRecordImage.activeSelf);
		AudioClip reloaded = (AudioClip)typeof(RecorderManager).GetField("recordAudioClip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);
		float[] samples = new float[reloaded.samples];
		reloaded.GetData(samples, 0);
		// Scaling the reloaded floats by 32768 and rounding must give back exactly the shorts in
		// the file.
		Assert.Equal(saved, samples.Select(s => (short)Math.Round(s * 32768)));
	}

	[Fact]
	public void RecordingStopsByItselfAfterFiveSeconds()
	{
		Game game = Recorder().Do("load Recorder", "wait 3.5", "click RecorderManager.RecordButtonDown", "wait 4.9");
		// Holding the button, the file is still missing at 4.9 s and present by 5.1 s, so
		// recording stops by itself at 5 s.
		Assert.False(File.Exists(Path.Combine(game.DataPath, "RecodeAudio.wav")));
		game.Do("wait 0.2");
		Assert.True(File.Exists(Path.Combine(game.DataPath, "RecodeAudio.wav")));
		Assert.True(game.Find<RecorderManager>().playButton.activeSelf);
		int ups = game.Output.Count(l => l.Contains("button_up"));
		game.Do("click RecorderManager.RecordButtonUp");
		// Releasing the button after the automatic stop prints no second button_up.
		Assert.Equal(ups, game.Output.Count(l => l.Contains("button_up")));
	}

	[Fact]
	public void EachSwingPlaysTheClipAtMostTwiceASecond()
	{
		Game game = Recorder("band-A").Do("load Recorder", "wait 3.5", "click RecorderManager.RecordButtonDown", "wait 1", "click RecorderManager.RecordButtonUp");
		CommonManager.SignUpPlayerData(new PlayerData { UUID = "band-A", playerName = "Ann", dominantHand = "right" });
		CommonManager.SetUsingRenvevex(true);
		game.Do("load Home", "load Recorder", "wait 3.5");
		Assert.False(game.Find<RecorderManager>().descriptionView.activeSelf);
		int before = game.Output.Count(l => l.Contains("RecordAudioSource plays"));
		// Two swings at once play the clip once; the third, 0.6 s later, plays it again, which
		// adds 2.
		game.Do("band swing", "band swing", "wait 0.6", "band swing");
		Assert.Equal(before + 2, game.Output.Count(l => l.Contains("RecordAudioSource plays")));
	}

	[Fact]
	public void TheAnnouncementPlaysAfterTwentySecondsWithoutARecording()
	{
		// At 19.5 s the announcement has not played; by 20.5 s it has.
		Game game = Recorder().Do("load Recorder", "wait 19.5");
		Assert.False(game.Printed("plays announcement"));
		game.Do("wait 1");
		Assert.True(game.Printed("plays announcement"));
	}
}
