// Plays Android's part: starts the app's launcher activity on the device stand-in, with the app's
// storage in the folder given (a new folder is a new install) and the network off when NETWORK=off,
// and reads commands from the input.
AndroidHost.AndroidDevice.Run(typeof(SplashActivity).Assembly, args.Length > 0 ? args[0] : "device-storage",
    System.Environment.GetEnvironmentVariable("NETWORK") != "off", System.Console.In, System.Console.Out);
