using System;
using Sensor;

// A Unity caller's part: the initial pose and a realtime pose turned 30 degrees about Z.
var process = new Angle_Process();
var initial = process.MyEul2Quat(0, 0, 0);
var realtime = process.MyEul2Quat(0, 0, 30);

float[] angles = process.AngleProcessDat(initial, realtime, Angle_Process.ActionType.StandRotation);
Console.WriteLine($"StandRotation angles: X {angles[0]}, Y {angles[1]}, Z {angles[2]}");
Console.WriteLine($"Angle between the two sensors: {process.TwoSensorAngleProcessDat(initial, realtime, Angle_Process.ActionType.StandRotation)}");
