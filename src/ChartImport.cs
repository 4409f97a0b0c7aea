using UnityEngine;

/// <summary>
/// Charts are imported exactly as protocols are; myCharts and myChartScripts are the inherited arrays.
/// </summary>
[System.Serializable]
public class ChartImport : ProtocolImport {
	
	public Transform[] myCharts { get { return myProtocols; } }
	public Group[] myChartScripts { get { return myProtocolScripts; } }
}
