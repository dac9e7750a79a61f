/*
 * Parses a gift from a pipe-separated string, with field 0 as the id and field 1 as the content; a
 * null string leaves id 0 and content null.
 */
using UnityEngine;

public class GiftItem : Item {
    int giftId = 0;
    string content = null;

    public GiftItem(string itemStr) {
        if (itemStr == null) {
            return;
        }
        string[] itemInfo = itemStr.Split('|');
        giftId = int.Parse(itemInfo[0]);
        content = itemInfo[1];
    }

    public string Content {
        get {
            return content;
        }
    }

    public int GiftId {
        get {
            return giftId;
        }
    }

}
