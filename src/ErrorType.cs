/// <summary>
/// Classifies request failures: none when nothing failed, then client transport and decode errors,
/// then errors reported by the server or its nodes.
/// </summary>
public enum ErrorType
{
	none,
	www_error,
	time_out,
	decode_error,
	no_return_value,
	session_timeout,
	session_error,
	server_decode_error,
	server_wrong_protocol,
	server_unknown_error,
	server_node_down,
	server_node_error,
	server_node_busy,
	server_not_handle_user_cmd,
	decode_fail,
	exception,
	invalid_session,
	decode_error_unknown,
	user_session_not_found,
	ser_server_busy,
	ser_not_find_cmd,
	server_down,
	server_error,
	unknown_error
}
