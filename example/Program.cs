using System;
using System.IO;

/// <summary>
/// The game's start: dotnet run --project example [-- --scene SampleScene --screen WxH --data DIR],
/// then typed commands (see Host).
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string scene = "Loading";
        int width = 720;
        int height = 1280;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BarGame");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--scene": scene = args[i + 1]; break;
                case "--data": data = args[i + 1]; break;
                case "--screen":
                    string[] size = args[i + 1].Split('x');
                    width = int.Parse(size[0]);
                    height = int.Parse(size[1]);
                    break;
            }
        }
        Directory.CreateDirectory(data);
        Host.Start(scene, data, width, height);
        Host.Run(Console.In);
    }
}
