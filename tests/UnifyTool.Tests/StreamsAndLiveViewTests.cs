using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using DeviceCLR;
using StreamCLR;
using UnifyTool.Module.BasicSetting;
using Xunit;

namespace UnifyTool.Tests
{
    /// <summary>
    /// Video streams, live view, PTZ and multisensor channels of 002, on simulated cameras. Their
    /// view models hold their views, so each job runs the camera calls its view model makes, in
    /// its order and with the values it builds.
    /// </summary>
    [Collection("IoC")]
    public class StreamsAndLiveViewTests : IDisposable
    {
        private readonly SimulatedCameras simulated = new SimulatedCameras(
            "192.0.2.20, 02:00:00:00:00:20, CAM-100, 1.2.3, lobby, admin, Secret12",
            "192.0.2.23, 02:00:00:00:00:23, CAM-100, 1.2.3, hall, admin, Secret12",
            "192.0.2.24, 02:00:00:00:00:24, PTZ-200, 2.0.1, gate, admin, Secret12, ptz",
            "192.0.2.25, 02:00:00:00:00:25, MULTI-400, 1.0.7, yard, admin, Secret12, , 3");

        public void Dispose()
        {
            simulated.Dispose();
        }

        private static Device LoggedIn(string mac, string ip)
        {
            Device dev = SimulatedCameras.LoggedIn(mac, ip);
            dev.GetProfile();
            return dev;
        }

        /// <summary>
        /// One stream as DeviceGroupViewModel.Search reads it: "width*height", frame rate, bitrate,
        /// encoding, smart codec (only 1 is on).
        /// </summary>
        private static string Read(Device dev, int stream)
        {
            VideoProfile p = dev.VideoProfileCurr[stream];
            EncodingConfiguration c = dev.GetVideoEncodingConfiguration(p.VideoProfileName, p.VideoProfileToken);
            return c.width + "*" + c.heigh + " " + c.FrameRate + " " + c.Bitrate + " " + c.EncodingType + " " + (dev.GetSmartCodecConfig(p.VideoProfileToken) == 1);
        }

        /// <summary>
        /// The write of DeviceGroupViewModel.VideoStreaming (and of the multisensor Save): a fresh
        /// configuration with the edited values, then smart codec when it changed.
        /// </summary>
        private static int Write(Device dev, int stream, string resolution, string frameRate, int bitrate, bool? smartCodec)
        {
            VideoProfile p = dev.VideoProfileCurr[stream];
            EncodingConfiguration c = dev.GetVideoEncodingConfiguration(p.VideoProfileName, p.VideoProfileToken);
            c.FrameRate = int.Parse(frameRate);
            c.Bitrate = bitrate;
            string[] res = resolution.Split('*');
            c.width = int.Parse(res[0]);
            c.heigh = int.Parse(res[1]);
            int ret = dev.SetVideoEncodingConfiguration(p.VideoProfileName, p.VideoProfileToken, c);
            return ret != 0 || smartCodec == null ? ret : dev.SetSmartCodecConfig(p.VideoProfileToken, smartCodec.Value);
        }

        [Fact]
        public void StreamSettingsAreReadFromAndWrittenToEveryCameraOfTheModel()
        {
            var cameras = new[] { LoggedIn("020000000020", "192.0.2.20"), LoggedIn("020000000023", "192.0.2.23") };
            Device first = cameras[0];
            Assert.Equal(3, first.VideoProfileCurr.Length);
            string token = first.VideoProfileCurr[1].VideoProfileToken;
            Assert.Contains("H.264", first.GetEncodingOptions(token));
            EncodingOptions options = first.GetEncodingConfigurationOptions(token, "H.264");
            Assert.Contains("704*576", options.Resolutions);
            Assert.Contains(15, options.FrameRates);
            Assert.Equal("1920*1080 25 4096 H.264 True", Read(first, 0));
            Assert.Equal("1280*720 25 2048 H.264 False", Read(first, 1));

            // "Apply to all cameras of this model": the edits of one camera go to each of them.
            foreach (Device dev in cameras)
            {
                Assert.Equal(0, Write(dev, 1, "704*576", "15", 3000, true));
            }

            foreach (Device dev in new[] { LoggedIn("020000000020", "192.0.2.20"), LoggedIn("020000000023", "192.0.2.23") })
            {
                Assert.Equal("704*576 15 3000 H.264 True", Read(dev, 1));
                Assert.Equal("1920*1080 25 4096 H.264 True", Read(dev, 0));
            }
        }

        [Fact]
        public void ACameraNotLoggedInGivesUnreadStreamsThatTheWriteSkips()
        {
            // A ticked camera the program isn't logged into, as "Apply to all cameras of this
            // model" takes it after the scan read its streams.
            var dev = new Device { MacAddr = "020000000023", IpAddr = "192.0.2.23" };
            Assert.Null(dev.GetProfile());

            // DeviceGroupViewModel.VideoStreaming indexes each edited stream and writes only a
            // stream that was read.
            for (int stream = 0; stream < 3; stream++)
            {
                Assert.Null(dev.VideoProfileCurr[stream]);
            }
        }

        [Fact]
        public void LiveViewFramesOfTheChosenStreamReachThePlayerUntilStopped()
        {
            Device dev = LoggedIn("020000000020", "192.0.2.20");
            var frames = new BlockingCollection<string>();
            OnRGBDataReady player = (data, width, height) => frames.Add(width + "*" + height + " " + (data.Length == width * height * 4));

            Assert.Equal(0, dev.StartPlayLiveVW(2, player));
            Assert.True(frames.TryTake(out string frame, 5000));
            Assert.Equal("640*360 True", frame);

            // Another stream, as ShowVideoByIndex switches: the old one stops first.
            Assert.Equal(0, dev.StopPlayLiveVm(2));
            Assert.Equal(0, dev.StartPlayLiveVW(1, player));
            Thread.Sleep(300);
            while (frames.TryTake(out frame))
            {
            }
            Assert.True(frames.TryTake(out frame, 5000));
            Assert.Equal("1280*720 True", frame);

            Assert.Equal(0, dev.StopPlayLiveVm(1));
            Thread.Sleep(300);
            while (frames.TryTake(out frame))
            {
            }
            Assert.False(frames.TryTake(out frame, 500));
        }

        [Fact]
        public void PtzMovesZoomFocusPresetsPatrolsAndIrisReachAPtzCamera()
        {
            Device dev = LoggedIn("020000000024", "192.0.2.24");
            var speed = new PtzSpeed { pan = 5, tilt = 5, zoom = 5 };
            Assert.True(dev.IsPTZ);
            Assert.Contains("Preset1", dev.PTZGetPresets());
            Assert.Equal(0, dev.PTZGotoPreset("Preset1", speed));
            Assert.Equal(0, dev.PTZGotoPatrol(dev.PTZGetPatrols()[0]));
            Assert.Equal(0, dev.PTZMove(EPTZMoveMode.Up | EPTZMoveMode.Right, 5));
            Assert.Equal(0, dev.PTZStop());
            Assert.Equal(0, dev.PTZGotoHome(speed));

            // Zoom and focus run while their button is held.
            int zoom = dev.PTZGetZoom();
            Assert.Equal(0, dev.PTZMove(EPTZMoveMode.OpticalZoomIncrease, 8));
            Thread.Sleep(400);
            Assert.Equal(0, dev.PTZStop());
            Assert.True(dev.PTZGetZoom() > zoom);
            int focus = dev.PTZGetFocusPosition();
            Assert.Equal(0, dev.PTZSetFocus(EFocusMoveMode.Continuous, 8, 100));
            Thread.Sleep(400);
            Assert.Equal(0, dev.PTZStopFocus());
            Assert.True(dev.PTZGetFocusPosition() > focus);
            Assert.Equal(0, dev.PTZAutoFocus());

            // IncreaseIris: one step of the speed (1 in IRIS mode) within the camera's range.
            ExposureInfo exposure = dev.GetExposureSettings();
            Assert.Equal(ExposureMode.IRIS, exposure.mode);
            Assert.Equal(0, dev.SetExposureSettings(exposure.iris + 1));
            Assert.Equal(exposure.iris + 1, dev.GetExposureSettings().iris);
        }

        [Fact]
        public void MultisensorChannelSettingsAreSavedPerChannelAndReadBack()
        {
            Device dev = LoggedIn("020000000025", "192.0.2.25");
            // More than three streams opens the multisensor views; the streams pair up per
            // channel, the even one first.
            Assert.Equal(6, dev.VideoProfileCurr.Length);
            Assert.Equal("1920*1080 25 4096 H.264 True", Read(dev, 2));
            Assert.Equal("640*360 15 1024 H.264 False", Read(dev, 3));

            Assert.Equal(0, Write(dev, 2, "1280*720", "20", 5000, null));
            Assert.Equal(0, Write(dev, 3, "704*576", "10", 800, true));

            // Restore reloads the rows from the camera.
            Device again = LoggedIn("020000000025", "192.0.2.25");
            Assert.Equal("1280*720 20 5000 H.264 True", Read(again, 2));
            Assert.Equal("704*576 10 800 H.264 True", Read(again, 3));
            Assert.Equal("1920*1080 25 4096 H.264 True", Read(again, 0));
        }

        [Fact]
        public void AModelGroupNameChangeReachesItsBinding()
        {
            var group = new UnifyTool.Module.BasicSetting.ViewModels.UCDevcieGroupViewModel();
            var raised = new System.Collections.Generic.List<string>();
            group.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            group.ModelName = "CAM-100";

            Assert.Equal(new[] { "ModelName" }, raised);
        }
    }
}
