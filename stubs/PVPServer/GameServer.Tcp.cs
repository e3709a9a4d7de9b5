// Stand-in for the game's server: the game server part (TCP frames as MessageFrame writes them):
// custom data, user info, leaderboards, matching, rooms, friends, challenges, billing check.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using PVPProtobuf;

namespace PVPServer
{
    public partial class GameServer
    {
        private const int UpdateTypeAddScore = 2;
        private const int BoardCountry = 1;
        private const int BoardFriends = 2;
        private const int SourceInternal = 1;
        private const int SourceFacebook = 3;

        /// <summary>Players with a waiting match request, oldest first.</summary>
        private readonly List<PlayerRecord> waiting = new List<PlayerRecord>();
        private readonly Dictionary<string, Challenge> challenges = new Dictionary<string, Challenge>();
        private int lastChallenge;

        private void AcceptTcp()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = tcp.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session(this, client);
                lock (gate)
                {
                    sessions.Add(session);
                }
                StartThread(session.Run);
            }
        }

        /// <summary>
        /// Handles one frame, under the lock. Nothing but the token check is taken before the
        /// token was accepted.
        /// </summary>
        internal void Handle(Session s, MessageFrame frame)
        {
            if (frame.id == MessageId.CheckToken)
            {
                CheckToken(s, frame.Parse<Socket_CheckToken_Request>());
                return;
            }
            PlayerRecord p = s.player;
            if (p == null)
            {
                return;
            }
            switch (frame.id)
            {
            case MessageId.UpdateCustomData:
                foreach (KeyValuePair<string, byte[]> pair in frame.Parse<AppPlayer_CustomData>().custom_data)
                {
                    p.customData[pair.Key] = pair.Value;
                }
                break;
            case MessageId.UpdateUserInfo:
                AppPlayer_UserInfo info = frame.Parse<AppPlayer_UserInfo>();
                p.level = info.level;
                p.score = info.score;
                p.winTimes = info.win_times;
                p.loseTimes = info.lose_times;
                break;
            case MessageId.LeaderboardSubmitScore:
                Leaderboard_SubmitScore_Request submit = frame.Parse<Leaderboard_SubmitScore_Request>();
                uint old;
                p.scores.TryGetValue(submit.id, out old);
                p.scores[submit.id] = submit.update_type == UpdateTypeAddScore ? old + submit.score : submit.score;
                break;
            case MessageId.LeaderboardGetList:
                s.Send(MessageId.LeaderboardGetList, 0, Leaderboard(p, frame.Parse<Leaderboard_GetList_Request>()));
                break;
            case MessageId.MatchOpponent:
                Match(p, frame.Parse<Room_MatchOpponent_Request>());
                break;
            case MessageId.CancelMatchOpponent:
                waiting.Remove(p);
                break;
            case MessageId.LeaveRoom:
                LeaveRoom(p, MessageId.OtherMemberLeaveRoom);
                s.Send(MessageId.LeaveRoom, 0, null);
                break;
            case MessageId.RoomNewMessage:
                if (p.room != null)
                {
                    Room_NewMessage message = frame.Parse<Room_NewMessage>();
                    foreach (PlayerRecord other in p.room.members.Where(m => m != p))
                    {
                        other.Send(MessageId.RoomNewMessage, 0, message);
                    }
                }
                break;
            case MessageId.GetFriendList:
                Social_FriendList list = new Social_FriendList();
                list.friends.AddRange(Friends(p).Select(FriendEntry));
                s.Send(MessageId.GetFriendList, 0, list);
                break;
            case MessageId.GetAppPlayerInfo:
                string infoToken = frame.Parse<Social_GetAppPlayerInfo_Request>().player_info_access_token;
                PlayerRecord target = players.Values.FirstOrDefault(x => x.infoToken == infoToken);
                s.Send(MessageId.GetAppPlayerInfo, target == null ? ErrorNotFound : 0, target == null ? null : FriendEntry(target));
                break;
            case MessageId.SubmitChallenge:
                SubmitChallenge(p, frame.Parse<Social_Challenge>());
                break;
            case MessageId.TakeUpChallenge:
                TakeUpChallenge(p, frame.Parse<Social_Challenge>());
                break;
            case MessageId.CancelChallenge:
                Challenge cancelled;
                if (challenges.TryGetValue(frame.Parse<Social_Challenge>().key, out cancelled) && (p == cancelled.from || p == cancelled.to))
                {
                    EndChallenge(cancelled, p);
                }
                break;
            case MessageId.CheckGooglePlayBilling:
                Payment_CheckGooglePlayBilling billing = frame.Parse<Payment_CheckGooglePlayBilling>();
                billing.is_valid = BillingValid;
                s.Send(MessageId.CheckGooglePlayBilling, 0, billing);
                break;
            }
        }

        /// <summary>
        /// An accepted token makes this the player's connection and answers with the player's
        /// custom data.
        /// </summary>
        private void CheckToken(Session s, Socket_CheckToken_Request req)
        {
            PlayerRecord p;
            if (!players.TryGetValue(req.player_id, out p) || p.token != req.token)
            {
                s.Send(MessageId.CheckToken, ErrorBadCredentials, null);
                return;
            }
            s.player = p;
            p.session = s;
            AppPlayer_CustomData data = new AppPlayer_CustomData();
            foreach (KeyValuePair<string, byte[]> pair in p.customData)
            {
                data.custom_data[pair.Key] = pair.Value;
            }
            s.Send(MessageId.CheckToken, 0, data);
        }

        /// <summary>
        /// A dropped connection takes the player out of the match queue and the room; the other
        /// member is told the connection was lost.
        /// </summary>
        internal void Dropped(Session s)
        {
            sessions.Remove(s);
            PlayerRecord p = s.player;
            if (p != null && p.session == s)
            {
                p.session = null;
                waiting.Remove(p);
                LeaveRoom(p, MessageId.OtherConnectionLosed);
            }
        }

        /// <summary>
        /// Ranks the players with a score on the board (country: the player's country; friends:
        /// the player and their friends) by score, ties by id, and answers one page.
        /// </summary>
        private Leaderboard_GetList_Response Leaderboard(PlayerRecord p, Leaderboard_GetList_Request req)
        {
            IEnumerable<PlayerRecord> rows = players.Values.Where(x => x.scores.ContainsKey(req.id));
            if (req.spatial_dimension == BoardCountry)
            {
                rows = rows.Where(x => x.countryCode == p.countryCode);
            }
            else if (req.spatial_dimension == BoardFriends)
            {
                List<PlayerRecord> friends = Friends(p).ToList();
                rows = rows.Where(x => x == p || friends.Contains(x));
            }
            List<PlayerRecord> ranked = rows.OrderByDescending(x => x.scores[req.id]).ThenBy(x => x.id).ToList();
            int offset = req.offset < 0 ? 0 : req.offset;
            int end = req.length < 0 ? ranked.Count : Math.Min(ranked.Count, offset + req.length);
            Leaderboard_GetList_Response res = new Leaderboard_GetList_Response();
            res.spatial_dimension = req.spatial_dimension;
            for (int i = offset; i < end; i++)
            {
                PlayerRecord x = ranked[i];
                Leaderboard_Member member = new Leaderboard_Member();
                member.player_id = x.id;
                member.order = i + 1;
                member.name = x.name;
                member.avatar = x.avatar;
                member.country_code = x.countryCode;
                member.level = x.level;
                member.win_times = x.winTimes;
                member.lose_times = x.loseTimes;
                res.list.Add(member);
            }
            res.next_offset = end < ranked.Count ? end : -1;
            return res;
        }

        /// <summary>
        /// The stand-in's friend graph: every Facebook player is a friend of every other one.
        /// </summary>
        private IEnumerable<PlayerRecord> Friends(PlayerRecord p)
        {
            return players.Values.Where(x => p.facebookUid != null && x.facebookUid != null && x != p);
        }

        private static Social_Friend FriendEntry(PlayerRecord x)
        {
            Social_Friend f = new Social_Friend();
            f.player_id = x.id;
            f.facebook_uid = x.facebookUid ?? string.Empty;
            f.name = x.name;
            f.avatar = x.avatar;
            f.country_code = x.countryCode;
            f.source_from = x.facebookUid == null ? SourceInternal : SourceFacebook;
            f.is_installed = true;
            f.player_info_access_token = x.infoToken;
            f.score = x.score;
            f.level = x.level;
            f.win_times = x.winTimes;
            f.lose_times = x.loseTimes;
            f.is_online = x.session == null ? 0 : 1;
            return f;
        }

        /// <summary>
        /// Pairs the request with the oldest waiting one in the same lobby when each score lies in
        /// the other's window. The requester is answered with is_match_finished true and the
        /// waiting player gets the finished broadcast; with no partner the request waits and is
        /// answered with false.
        /// </summary>
        private void Match(PlayerRecord p, Room_MatchOpponent_Request req)
        {
            waiting.Remove(p);
            PlayerRecord other = waiting.FirstOrDefault(w => w.match.lobby_id == req.lobby_id && InWindow(w.match, req.score) && InWindow(req, w.match.score));
            Room_MatchOpponent_Response res = new Room_MatchOpponent_Response();
            if (other == null)
            {
                p.match = req;
                waiting.Add(p);
                p.Send(MessageId.MatchOpponent, 0, res);
                return;
            }
            waiting.Remove(other);
            res.is_match_finished = true;
            res.random_sequence.AddRange(OpenRoom(other, p).randomSequence);
            p.Send(MessageId.MatchOpponent, 0, res);
            other.Send(MessageId.MatchOpponentFinished, 0, res);
        }

        private static bool InWindow(Room_MatchOpponent_Request req, int score)
        {
            return score >= req.score + req.min_delta && score <= req.score + req.max_delta;
        }

        /// <summary>
        /// Puts both players in a new room (out of any old one) with their ids in random order.
        /// </summary>
        private RoomRecord OpenRoom(PlayerRecord a, PlayerRecord b)
        {
            LeaveRoom(a, MessageId.OtherMemberLeaveRoom);
            LeaveRoom(b, MessageId.OtherMemberLeaveRoom);
            RoomRecord room = new RoomRecord();
            room.members.Add(a);
            room.members.Add(b);
            room.randomSequence.AddRange(Random.Shared.Next(2) == 0 ? new[] { a.id, b.id } : new[] { b.id, a.id });
            a.room = room;
            b.room = room;
            return room;
        }

        /// <summary>
        /// Takes the player out of their room; the members left get the given broadcast.
        /// </summary>
        private void LeaveRoom(PlayerRecord p, MessageId broadcast)
        {
            if (p.room == null)
            {
                return;
            }
            p.room.members.Remove(p);
            Room_OtherMember_Broadcast leaver = new Room_OtherMember_Broadcast();
            leaver.player_id = p.id;
            foreach (PlayerRecord other in p.room.members)
            {
                other.Send(broadcast, 0, leaver);
            }
            p.room = null;
        }

        private void SubmitChallenge(PlayerRecord p, Social_Challenge req)
        {
            PlayerRecord to;
            if (!players.TryGetValue(req.player_id, out to))
            {
                return;
            }
            Challenge c = new Challenge();
            c.key = (++lastChallenge).ToString();
            c.from = p;
            c.to = to;
            challenges[c.key] = c;
            to.Send(MessageId.ReceivedChallenge, 0, ChallengeFrame(c.key, p));
        }

        /// <summary>
        /// A decline ends the challenge. The challenged player's accept is passed to the challenger
        /// as a received-challenge broadcast, which the challenger accepts in turn; once both
        /// accepted, both are put in one room and get the take-up-finished broadcast.
        /// </summary>
        private void TakeUpChallenge(PlayerRecord p, Social_Challenge req)
        {
            Challenge c;
            if (!challenges.TryGetValue(req.key, out c) || (p != c.from && p != c.to))
            {
                return;
            }
            if (!req.is_accept)
            {
                EndChallenge(c, p);
                return;
            }
            if (p == c.to)
            {
                c.toAccepted = true;
                if (!c.fromAccepted)
                {
                    c.from.Send(MessageId.ReceivedChallenge, 0, ChallengeFrame(c.key, p));
                }
            }
            else
            {
                c.fromAccepted = true;
            }
            if (c.fromAccepted && c.toAccepted)
            {
                challenges.Remove(c.key);
                List<ulong> sequence = OpenRoom(c.from, c.to).randomSequence;
                Social_Challenge toFrom = ChallengeFrame(c.key, c.to);
                toFrom.random_sequence.AddRange(sequence);
                c.from.Send(MessageId.TakeUpChallengeFinished, 0, toFrom);
                Social_Challenge toTo = ChallengeFrame(c.key, c.from);
                toTo.random_sequence.AddRange(sequence);
                c.to.Send(MessageId.TakeUpChallengeFinished, 0, toTo);
            }
        }

        /// <summary>
        /// Ends the challenge; the other player is told who cancelled it.
        /// </summary>
        private void EndChallenge(Challenge c, PlayerRecord by)
        {
            challenges.Remove(c.key);
            (by == c.from ? c.to : c.from).Send(MessageId.OtherCancelChallenge, 0, ChallengeFrame(c.key, by));
        }

        /// <summary>
        /// A challenge frame naming the given player (the other side for its receiver).
        /// </summary>
        private static Social_Challenge ChallengeFrame(string key, PlayerRecord player)
        {
            Social_Challenge c = new Social_Challenge();
            c.key = key;
            c.player_id = player.id;
            c.name = player.name;
            return c;
        }
    }
}
