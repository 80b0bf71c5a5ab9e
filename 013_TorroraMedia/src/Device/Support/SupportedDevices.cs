/*
 * The handheld models the program knows, read from the supported-devices list (an XML file in
 * the user's, else the common, data folder): for each model the picture the app shows.
 *   <devices><device model="9700" image="9700.png" /></devices>
 * Image paths are relative to the data folder; the user's folder is the one the app shows from, so
 * an image found only in the common folder is copied to the user's folder.
 */
namespace Torrora.Media.Device.Support
{
    using System;
    using System.IO;
    using System.Xml;
    using Torrora.Application.Utilities.Constants;
    using Torrora.Application.Utilities.FileSystem;

    public interface ISupportedDevices
    {
        SupportedDevice FindByModel(string model);
    }

    public class SupportedDevice
    {
        public SupportedDevice(string model, string imagePath)
        {
            Model = model;
            ImagePath = imagePath;
        }

        public string Model { get; private set; }

        public string ImagePath { get; private set; }
    }

    public class DeviceImageEventArgs : EventArgs
    {
        public DeviceImageEventArgs(string imageFilePath)
        {
            ImageFilePath = imageFilePath;
        }

        public string ImageFilePath { get; private set; }
    }

    internal class SupportedDevices : ISupportedDevices
    {
        public SupportedDevice FindByModel(string model)
        {
            if (string.IsNullOrEmpty(model))
            {
                return null;
            }
            foreach (IFolderPath folder in new[] { ConstantFolders.UserSupportedDevices, ConstantFolders.CommonSupportedDevices })
            {
                string file = Path.Combine(folder.ToString(), ConstantFileNames.SupportedDevicesXml);
                if (!File.Exists(file))
                {
                    continue;
                }
                XmlDocument document = new XmlDocument();
                document.Load(file);
                foreach (XmlElement device in document.SelectNodes("/devices/device"))
                {
                    if (string.Equals(device.GetAttribute("model"), model, StringComparison.OrdinalIgnoreCase))
                    {
                        return new SupportedDevice(model, device.GetAttribute("image"));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the model's image from the common data folder into the user's when only the
        /// common folder has it; returns the copied file, else null.
        /// </summary>
        public string CopyImageToUserFolder(string model)
        {
            SupportedDevice device = FindByModel(model);
            if (device == null || string.IsNullOrEmpty(device.ImagePath))
            {
                return null;
            }
            string userImage = FilePath.Combine(ConstantFolders.UserSupportedDevices, device.ImagePath).ToString();
            string commonImage = Path.Combine(ConstantFolders.CommonSupportedDevices.ToString(), device.ImagePath);
            if (File.Exists(userImage) || !File.Exists(commonImage))
            {
                return null;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(userImage));
            File.Copy(commonImage, userImage);
            return userImage;
        }
    }
}
