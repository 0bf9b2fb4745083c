/*
 * Provides static helpers for the tile grid and the daily reminder. It holds tile and cube sizes
 * and a 15 by 10 map size, converts between grid and world coordinates, and registers or removes
 * one reminder alarm.
 */
using UnityEngine;
using System;
using PriveLio;

public static class Utility {
	public static Vector3 tileSize = new Vector3(2, 0.2f, 2);
	public static Vector3 cubeSize = new Vector3(2, 2, 2);
	
	public static Point tileMapMaxSize = new Point(15, 10);
	public static string[] notifications = new string[] {
		"Do not miss your reward today!",
		"Are you ready to roll the block?",
	};
	
	public const int dailyItemCount = 5;
	
	public static Point GetTilePoint(Vector3 _mousePos) {
  		return new Point(Mathf.FloorToInt(_mousePos.x / tileSize.x), Mathf.FloorToInt(_mousePos.y / tileSize.z));
	}
  	
  	public static Vector3 GetWorldPos(Vector3 _pos) {
		// Centers the grid on the origin: x = 1 + 2*px - 15, so column 0 maps to -14 and column 14
		// to 14. z works the same way over 10 rows, which puts row 0 at -9.
		return new Vector3(
			tileSize.x * 0.5f + _pos.x * tileSize.x - tileSize.x * tileMapMaxSize.x * 0.5f,
			_pos.y,
			tileSize.z * 0.5f + _pos.z * tileSize.z - tileSize.z * tileMapMaxSize.y * 0.5f
		);
 	}
 	
 	public static void AlarmRegister() {
  		//의사에 따라서 notification 차단
  		if(!DataContainer<Data.Root>.Data.gameData.record.isNotificationOn) return;

  		string title = "BLOXORZ: Roll the Block";
 		string message = notifications[UnityEngine.Random.Range(0, notifications.Length)];
  		//hour minute in 24 hours 18:00 = 6 pm
  		DateTime time = DateTime.Now.AddDays(1.0);
  		DateTime after = new DateTime(time.Year, time.Month, time.Day, 18, 0, 0);
  		
  		Alarm.Register("BloxorzAlarm", title, message, after);
 	}
 	
  	public static void AlarmUnregister() {
		Alarm.Unregister("BloxorzAlarm");
	}
}
