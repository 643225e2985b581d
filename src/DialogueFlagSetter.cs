/*
 * Writes dialogue flags into the shared DialogueMgr singleton when a 2D collider stays inside this
 * object's trigger, then turns the object off. The FlagSetterType chosen in the inspector picks
 * which keys are written: one custom key, a fixed group of NPC or location keys, or a large
 * combined group. Every key in the chosen group gets the same m_flagValue. SetFlag is public, so
 * it can also be called directly, and for every type but Bridge each call schedules DisableSelf
 * 0.2 seconds later.
 */
using UnityEngine;

public class DialogueFlagSetter : MonoBehaviour
{
    /// <summary>
    /// Selects which branch of SetFlag runs; because every branch tests this one value, at most one
    /// of them matches per call.
    /// </summary>
    public FlagSetterType m_flagSetterType;
    /// <summary>
    /// Key used only by the Single type; every other type ignores it.
    /// </summary>
    public string m_flagID;
    /// <summary>
    /// Value written to every key the chosen type covers, e.g. with DormLobby and 2, Bonsai,
    /// BulletinBoard and ShoeRack each get 2.
    /// </summary>
    public int m_flagValue;

    /// <summary>
    /// Runs every physics step while any collider overlaps the trigger, with no check on what that
    /// collider is. SetFlag can therefore run several times before the deactivation queued 0.2
    /// seconds after the first call takes effect, and each repeat writes the same values and queues
    /// another DisableSelf.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        SetFlag();
    }

    /// <summary>
    /// Writes the flags for m_flagSetterType through DialogueMgr.AddToDictionary and then, unless
    /// the type is Bridge, queues DisableSelf. A type that matches no branch writes nothing but is
    /// still disabled.
    /// </summary>
    public void SetFlag()
    {
        if(m_flagSetterType == FlagSetterType.Single)
        {
            // A null, empty or single-space ID writes nothing; other blank strings such as two
            // spaces still pass and are written as keys.
            if(!string.IsNullOrEmpty(m_flagID) && m_flagID != " ")
                Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary(m_flagID, m_flagValue);
        }

        // Sets the six NPC speech keys, the same six that ALL writes at its end.
        if (m_flagSetterType == FlagSetterType.NPC)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("KanaSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("LandladySpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("IanSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("FSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("DavidSpeak", m_flagValue);
        }

        // Each location group below holds one area's keys; AllObjects and ALL repeat these groups
        // in the same order.
        if (m_flagSetterType == FlagSetterType.DormRoom)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Fridge", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sword", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Stove", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Laptop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bookshelf", m_flagValue);
        }

        if (m_flagSetterType == FlagSetterType.Hallway)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("TipBox", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("DahyunRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ChaeyoungRoom", m_flagValue);
        }

        if (m_flagSetterType == FlagSetterType.DormLobby)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bonsai", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("BulletinBoard", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ShoeRack", m_flagValue);
        }

        if (m_flagSetterType == FlagSetterType.Docks)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sea", m_flagValue);
        }

        if (m_flagSetterType == FlagSetterType.ShoppingDistrict)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("PetShop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Ramen", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Store", m_flagValue);
        }

        // City is the only key written here that AllObjects and ALL do not include, so only the
        // City type sets it.
        if (m_flagSetterType == FlagSetterType.City)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("City", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Hachiko", m_flagValue);
        }

        if (m_flagSetterType == FlagSetterType.University)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Locker", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("M101", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("SchoolBulletin", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("OfficeShelf", m_flagValue);
        }

        // Every location key from the DormRoom through University groups except City, without the
        // NPC speech keys.
        if (m_flagSetterType == FlagSetterType.AllObjects)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Fridge", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sword", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Stove", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Laptop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bookshelf", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("TipBox", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("DahyunRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ChaeyoungRoom", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bonsai", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("BulletinBoard", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ShoeRack", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sea", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("PetShop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Ramen", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Store", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Hachiko", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Locker", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("M101", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("SchoolBulletin", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("OfficeShelf", m_flagValue);
        }

        // Same keys as AllObjects followed by the six NPC speech keys, so it covers every fixed
        // key this method writes other than City.
        if (m_flagSetterType == FlagSetterType.ALL)
        {
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Fridge", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sword", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Stove", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Laptop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bookshelf", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("TipBox", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("DahyunRoom", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ChaeyoungRoom", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Bonsai", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("BulletinBoard", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("ShoeRack", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Sea", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("PetShop", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Ramen", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Store", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Hachiko", m_flagValue);

            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("Locker", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("M101", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("SchoolBulletin", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("OfficeShelf", m_flagValue);

            // all NPC flag update
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("MomoSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("KanaSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("LandladySpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("IanSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("FSpeak", m_flagValue);
            Singleton<DialogueSystem.DialogueMgr>.Instance.AddToDictionary("DavidSpeak", m_flagValue);
        }

        // Bridge writes no flags, since no branch above matches it. Returning here skips the
        // Invoke, so a Bridge setter stays active and runs on every trigger stay.
        if (m_flagSetterType == FlagSetterType.Bridge)
        {
            return;
        }

        // Invoke finds DisableSelf by this name string, so renaming that method without changing
        // the literal stops the object from turning itself off.
        Invoke("DisableSelf", .2f);
    }

    /// <summary>
    /// Deactivates the whole GameObject, which also ends further trigger callbacks for this setter.
    /// </summary>
    private void DisableSelf()
    {
        gameObject.SetActive(false);
    }
}
