using System.Collections.Generic;

namespace RALNOFEN.Study
{
    // One protocol of a protocol set: its sessions in order (a session may be listed more than once)
    public class Protocol
    {
        public readonly string key;
        public readonly List<SessionID> sessions;

        public Protocol(string key, List<SessionID> sessions)
        {
            this.key = key;
            this.sessions = sessions;
        }
    }

    // A session of a protocol set: its elements in order, and the password that opens it ("" for none)
    public class Session
    {
        public readonly int id;
        public readonly List<SessionElementID> sessionElements;
        private readonly string password;

        public Session(int id, List<SessionElementID> sessionElements, string password)
        {
            this.id = id;
            this.sessionElements = sessionElements;
            this.password = password;
        }

        public string GetPassword() => password;
    }

    public class SessionID
    {
        public readonly int id;
        public readonly Session Session;

        public SessionID(int id, Session session)
        {
            this.id = id;
            Session = session;
        }
    }

    public class SessionElementID
    {
        public readonly int id;
        public readonly SessionElement Element;

        public SessionElementID(int id, SessionElement element)
        {
            this.id = id;
            Element = element;
        }
    }
}
