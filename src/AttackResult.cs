/*
 * Holds the outcome of one attack as plain mutable values. These cover who sent and received it,
 * the skill, the DP figures, and the HP changes and resulting HP for receiver, sender and team.
 * They also cover the two leader-effect flags and the element properties involved. Every field is
 * set and read through a matching property with no checks. Only LeaderEffectType, ReceiverDead and
 * ToString derive anything from the stored values.
 */
using UnityEngine;

public class AttackResult {
	private BattleMonster sender;
	private BattleMonster receiver;
	private Skill skill;
	private int senderDp;
	
	private int receiverDp;
	private int receiverDeltaHp;
	private int receiverCurrentHp;

	private int senderDeltaHp;
	
	private int sendHp;
    private int teamDeltaHp;
    private int teamCurrentHp;
	
	private bool teamLeaderEffect;
	private bool aiderLeaderEffect;
    /// <summary>
    /// Element properties on each side of the hit, plus a flag saying whether a secondary property
    /// was the one applied.
    /// </summary>
    private ElementProperty fromEp;
    private ElementProperty toEp;
    private bool isSecondaryEp;


	/// <summary>
	/// Creates an empty result; callers fill it through the setters, and every field keeps its
	/// default until then.
	/// </summary>
	public AttackResult() {
	}

    public ElementProperty FromEp
    {
        get
        {
            return fromEp;
        }
        set
        {
            fromEp = value;
        }
    }

    public ElementProperty ToEp
    {
        get
        {
            return toEp;
        }
        set
        {
            toEp = value;
        }
    }

    public bool IsSecondaryEp
    {
        get
        {
            return isSecondaryEp;
        }
        set
        {
            isSecondaryEp = value;
        }
    }

    public int TeamDeltaHp {
		get {
			return teamDeltaHp;
		}
		set {
			teamDeltaHp = value;
		}
	}

    public int TeamCurrentHp
    {
        get
        {
            return teamCurrentHp;
        }
        set
        {
            teamCurrentHp = value;
        }
    }

	public int ReceiverCurrentHp
    {
        get
        {
            return receiverCurrentHp;
        }
        set
        {
            receiverCurrentHp = value;
        }
    }

	public bool TeamLeaderEffect {
		get {
			return teamLeaderEffect;
		}
		set {
			teamLeaderEffect = value;
		}
	}

	public bool AiderLeaderEffect {
		get {
			return aiderLeaderEffect;
		}
		set {
			aiderLeaderEffect = value;
		}
	}

	/// <summary>
	/// Folds the two leader flags into one value. Both true gives Both, only teamLeaderEffect gives
	/// TeamLeader, only aiderLeaderEffect gives Aider, and neither gives None.
	/// </summary>
	public LeaderEffectType LeaderEffectType {
		get {
			if (teamLeaderEffect && aiderLeaderEffect) {
				return LeaderEffectType.Both;
			} else if (teamLeaderEffect) {
				return LeaderEffectType.TeamLeader;
			} else if (aiderLeaderEffect) {
				return LeaderEffectType.Aider;
			} else {
				return LeaderEffectType.None;
			}
		}
	}


	/// <summary>
	/// Derived from receiverCurrentHp alone, so a result whose ReceiverCurrentHp was never set
	/// reads as dead, because the int field defaults to 0.
	/// </summary>
	public bool ReceiverDead {
		get {
			return receiverCurrentHp <= 0;
		}
	}

	public BattleMonster Sender
    {
        get
        {
            return sender;
        }
        set
        {
            sender = value;
        }
    }

    public BattleMonster Receiver
    {
        get
        {
            return receiver;
        }
        set
        {
            receiver = value;
        }
    }

    public Skill Skill
    {
        get
        {
            return skill;
        }
        set
        {
            skill = value;
        }
    }

    public int SenderDp
    {
        get
        {
            return senderDp;
        }
        set
        {
            senderDp = value;
        }
    }

	public int SendHp
    {
        get
        {
            return sendHp;
        }
        set
        {
            sendHp = value;
        }
    }

    public int ReceiverDp
    {
        get
        {
            return receiverDp;
        }
        set
        {
            receiverDp = value;
        }
    }

    public int ReceiverDeltaHp
    {
        get
        {
            return receiverDeltaHp;
        }
        set
        {
            receiverDeltaHp = value;
        }
    }

    public int SenderDeltaHp
    {
        get
        {
            return senderDeltaHp;
        }
        set
        {
            senderDeltaHp = value;
        }
    }

	/// <summary>
	/// Prints fourteen values, including the derived LeaderEffectType and ReceiverDead, while
	/// FromEp, ToEp, IsSecondaryEp and SendHp are left out. Sender, Receiver and Skill appear
	/// through their own ToString, or as empty text when null.
	/// </summary>
	public override string ToString () {
		return string.Format ("[AttackResult: TeamDeltaHp={0}, TeamCurrentHp={1}, ReceiverCurrentHp={2}, TeamLeaderEffect={3}, AiderLeaderEffect={4}, LeaderEffectType={5}, ReceiverDead={6}, Sender={7}, Receiver={8}, Skill={9}, SenderDp={10}, ReceiverDp={11}, ReceiverDeltaHp={12}, SenderDeltaHp={13}]", TeamDeltaHp, TeamCurrentHp, ReceiverCurrentHp, TeamLeaderEffect, AiderLeaderEffect, LeaderEffectType, ReceiverDead, Sender, Receiver, Skill, SenderDp, ReceiverDp, ReceiverDeltaHp, SenderDeltaHp);
	}
 
}
