// Server stand-in: the desks of the room server and the plug point of each game's table logic (Games/).
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>
    /// The table logic of one game at one desk. Every call comes under WServer.Lock; a module that keeps time
    /// takes desk.Lock in its timer callbacks. A module sends with desk.Send/SendDesk and changes wallets
    /// with desk.ChangeMoney (writes the accounts file and tells the room).
    /// </summary>
    public interface ITableGame
    {
        /// <summary>Once, when the desk is made.</summary>
        void Start(TableDesk desk);

        /// <summary>A user took a seat at this desk (sit or queue).</summary>
        void UserSit(WUser user);

        /// <summary>A user leaves his seat (stood up, left the room or cut off); still seated during the call.</summary>
        void UserUp(WUser user);

        /// <summary>A game message (main 150, 180, ...) from a user seated at this desk.</summary>
        void HandleMessage(WUser user, NetMessageHead head, byte[] body);
    }

    /// <summary>
    /// The game modules, by game ID. A game without one gets seats but no table logic.
    /// </summary>
    public static class TableGames
    {
        public static readonly Dictionary<uint, Func<ITableGame>> Modules = new Dictionary<uint, Func<ITableGame>>
        {
            { 10905800, () => new Table_10905800() },
            { 11000100, () => new Table_11000100() },
            { 12000100, () => new Table_12000100() },
            { 12300100, () => new Table_12300100() },
            { 40000108, () => new FishTable(40000108) },
            { 40000112, () => new FishTable(40000112) },
            { 40000114, () => new FishTable(40000114) },
            { 40000118, () => new FishTable(40000118) },
            { 42000116, () => new FishTable(42000116) },
            { 42000106, () => new FishTable(42000106) },
            { 40000104, () => new FishTable(40000104) },
            { 40000110, () => new FishTable(40000110) },
            { 40000100, () => new FishTable(40000100) },
            { 40000102, () => new FishTable(40000102) },
        };
    }

    /// <summary>
    /// One desk of a room: its seats and its game module.
    /// </summary>
    public class TableDesk
    {
        public readonly WServer W;
        public readonly WRoom Room;
        public readonly byte DeskNo;
        public readonly WUser[] Seats;
        readonly ITableGame game;

        public TableDesk(WServer w, WRoom room, byte deskNo)
        {
            W = w;
            Room = room;
            DeskNo = deskNo;
            Seats = new WUser[room.Def.DeskPeople];
            Func<ITableGame> make;
            if (TableGames.Modules.TryGetValue(room.Def.GameID, out make))
            {
                game = make();
                game.Start(this);
            }
        }

        public object Lock
        {
            get { return W.Lock; }
        }

        public int UserCount
        {
            get
            {
                int n = 0;
                foreach (WUser u in Seats)
                {
                    if (u != null)
                    {
                        n++;
                    }
                }
                return n;
            }
        }

        public void UserSit(WUser u)
        {
            if (game != null)
            {
                game.UserSit(u);
            }
        }

        public void UserUp(WUser u)
        {
            if (game != null)
            {
                game.UserUp(u);
            }
        }

        public void HandleMessage(WUser u, NetMessageHead head, byte[] body)
        {
            if (game != null)
            {
                game.HandleMessage(u, head, body);
            }
        }

        public void Send(WUser u, uint main, uint ass, byte[] body, uint handle = 0)
        {
            u.Conn.Send(main, ass, handle, body);
        }

        /// <summary>
        /// To every user seated at this desk.
        /// </summary>
        public void SendDesk(uint main, uint ass, byte[] body, uint handle = 0)
        {
            foreach (WUser u in Seats)
            {
                if (u != null)
                {
                    u.Conn.Send(main, ass, handle, body);
                }
            }
        }

        public void ChangeMoney(Account a, int delta)
        {
            W.ChangeMoney(a, delta, Room);
        }
    }
}
