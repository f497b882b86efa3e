/*
 * Reads an XML balance document into player stats and a flat list of wave rows, then groups those
 * rows into waves. LoadFromText deserializes the text and then calls ArrangeWaveArray; enemyWaves
 * stays unfilled until that call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlRoot("balance")]
public class GameBalance
{
    [XmlElement("player")]
    public PlayerStats playerStats;
    
    [XmlArray("waves"), XmlArrayItem("wave")]
    public List<WaveTemp> enemyWavesTemp;
    /// <summary>
    /// Has no XML mapping of its own. ArrangeWaveArray replaces it with a new list built from
    /// enemyWavesTemp.
    /// </summary>
    public List<Wave> enemyWaves;

    public static GameBalance LoadFromText(string text)
    {
        var serializer = new XmlSerializer(typeof(GameBalance));
        // DTDs are skipped and no resolver is set, so the reader loads no external references.
        var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
        var balance = serializer.Deserialize(XmlReader.Create(new StringReader(text), settings)) as GameBalance;
        balance.ArrangeWaveArray();

        return balance;
    }

    /// <summary>
    /// A row with timeMax &gt; 0 opens a new wave. Every row, including the one that opens a wave,
    /// adds one EnemyStats to the latest wave. For example, rows A(timeMax 10), B(0), C(20) give
    /// waves {A, B} and {C}. If the first row has timeMax &lt;= 0, enemyWaves[-1] throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void ArrangeWaveArray()
    {
        enemyWaves = new List<Wave>();
        foreach (WaveTemp waveTemp in enemyWavesTemp)
        {
            if (waveTemp.timeMax > 0)
            {
                Wave wave = new Wave();
                wave.timeMin = waveTemp.timeMin;
                wave.timeMax = waveTemp.timeMax;
                wave.spawnInfo = new SpawnInfo(waveTemp.enemiesOnScreen);
                wave.enemies = new List<EnemyStats>();
                enemyWaves.Add(wave); 
            }

            EnemyStats stat = new EnemyStats();
            stat.type = waveTemp.type;
            stat.vel = waveTemp.vel;
            stat.chanceToDropEgg = waveTemp.chanceToDropEgg;
            stat.chanceToSpawn = waveTemp.chanceToSpawn;

            enemyWaves[enemyWaves.Count - 1].enemies.Add(stat);
        }
    }
}

[Serializable]
public class PlayerStats
{
    public float vel;
}

/// <summary>
/// One XML row of the waves list. The timing and enemiesOnScreen fields are read only on rows that
/// open a wave.
/// </summary>
public class WaveTemp
{
    public float timeMin;
    public float timeMax;
    public int enemiesOnScreen;
    public EnemyStats.Type type;
    public float vel;
    public float chanceToDropEgg;
    public float chanceToSpawn;
}

[Serializable]
public class Wave
{
    public float timeMin;
    public float timeMax;
    public SpawnInfo spawnInfo;
    public List<EnemyStats> enemies;
}

[Serializable]
public class SpawnInfo
{
    public int enemiesOnScreen;

    public SpawnInfo() { }
    public SpawnInfo(int eos) { enemiesOnScreen = eos; }
}

[Serializable]
public class EnemyStats
{
    /// <summary>
    /// The order is Small, Big, the reverse of Enemy.Size, so the two enums give different ints for
    /// the same size.
    /// </summary>
    public enum Type
    {
        Small,
        Big
    }
    
    public Type type;
    public float vel;
    public float chanceToDropEgg;
    public float chanceToSpawn;
}
