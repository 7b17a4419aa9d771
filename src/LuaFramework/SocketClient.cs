// One of the game's sockets, with the id that NetworkManager knows it by.
public class SocketClient
{
}
