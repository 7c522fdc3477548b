// Stand-in for the host SDK's game data: the values the host reads from the running game on each tick.
using System;

namespace GameReaderCommon
{
    public class GameData
    {
        public bool GameRunning { get; set; }
        public string GameName { get; set; }
        public bool GameInMenu { get; set; }
        public bool GamePaused { get; set; }
        public StatusDataBase NewData { get; set; }
    }

    public class StatusDataBase
    {
        public double TyrePressureFrontLeft { get; set; }
        public double TyrePressureFrontRight { get; set; }
        public double TyrePressureRearLeft { get; set; }
        public double TyrePressureRearRight { get; set; }
        public double BrakeTemperatureFrontLeft { get; set; }
        public double BrakeTemperatureFrontRight { get; set; }
        public double BrakeTemperatureRearLeft { get; set; }
        public double BrakeTemperatureRearRight { get; set; }
        public double TyreTemperatureFrontLeft { get; set; }
        public double TyreTemperatureFrontRight { get; set; }
        public double TyreTemperatureRearLeft { get; set; }
        public double TyreTemperatureRearRight { get; set; }
        public double TyreTemperatureFrontLeftInner { get; set; }
        public double TyreTemperatureFrontRightInner { get; set; }
        public double TyreTemperatureRearLeftInner { get; set; }
        public double TyreTemperatureRearRightInner { get; set; }
        public TimeSpan BestLapTime { get; set; }
        public TimeSpan LastLapTime { get; set; }
        public int IsInPitLane { get; set; }
        public int IsInPit { get; set; }
    }
}
