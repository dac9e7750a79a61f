/// <summary>
/// Holds seven integer values describing a drop: coin, class id, rank, the HP, DP and RP plus
/// values, and coinbox coin. Each property is a plain get and set over its field with no checks,
/// and a new instance starts with every value at zero. ToString joins the seven values with colons
/// in a fixed order, coin first and coinbox coin last, so a drop of 50 coin and nothing else prints
/// as 50:0:0:0:0:0:0.
/// </summary>
public class DropData
{
    private int dropCoin;
    private int dropClassId;
    private int dropRank;
    private int dropHpPlus;
    private int dropDpPlus;
    private int dropRpPlus;
    private int dropCoinboxCoin;

    public DropData ()
    {
    }

    public int DropCoinboxCoin {
        get {
            return dropCoinboxCoin;
        }
        set {
            dropCoinboxCoin = value;
        }
    }
    
    public int DropCoin {
        get {
            return dropCoin;
        }
        set {
            dropCoin = value;
        }
    }
    
    public int DropClassId {
        get {
            return dropClassId;
        }
        set {
            dropClassId = value;
        }
    }
    
    public int DropRank {
        get {
            return dropRank;
        }
        set {
            dropRank = value;
        }
    }
    
    public int DropHpPlus {
        get {
            return dropHpPlus;
        }
        set {
            dropHpPlus = value;
        }
    }
    
    public int DropDpPlus {
        get {
            return dropDpPlus;
        }
        set {
            dropDpPlus = value;
        }
    }
    
    public int DropRpPlus {
        get {
            return dropRpPlus;
        }
        set {
            dropRpPlus = value;
        }
    }
    
    public override string ToString ()
    {
        return dropCoin + ":" + dropClassId + ":" + dropRank + ":" + dropHpPlus + ":" + dropDpPlus + ":" + dropRpPlus + ":" + DropCoinboxCoin;
    }
}
