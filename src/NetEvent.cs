/// <summary>
/// Connection callbacks: the robot client gets a flag, the server a uint sid.
/// </summary>
public delegate void RobotClientHandleConnection(bool connected);
public delegate void ServerHandleConnection(uint sid);
