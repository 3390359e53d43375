#!/usr/bin/python3
# Stand-in for the product's server (a Windows service, not rebuilt here) and for a sub-manager,
# as far as this program talks to them:
# - the server's pipe, which PipeComm (PrintList.Dll) writes to: a Unix socket at
#   /tmp/pbcsrv/pipe; one division per connection as a line, answered "OK" or "NG".
#   COMPRESS packs SVRUserInfo.dat and SVRSubInfo.ini, which Th_ExportUserInfo wrote in its
#   working directory, into UserInfo.cab there (a zip archive).
# - the sub-manager's TCP port (registry "TCP/IP Default Port Number", default 1024) on
#   127.0.0.1: PBC_UPTPRINTED and PBC_UPTUSERINFO (Defines.cs) answered with PBC_RETURNINFO.
# Everything received is appended to /tmp/pbcsrv/server.log.
import os, socket, socketserver, struct, sys, threading, time, zipfile

DIR = '/tmp/pbcsrv'
PIPE = DIR + '/pipe'
LOG = DIR + '/server.log'
PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 1024

# ComTeleGraph (comm/ComTeleGraph.cs)
PBC_CMDID_UPTUSERINFO, PBC_CMDID_UPTPRINTED = 0x0201, 0x0202
PBC_RCMDID_UPTUSERINFO, PBC_RCMDID_UPTPRINTED, PBC_RCMDID_RERRINFO = 0x8201, 0x8202, 0x8000
PBC_STRUCT_VER = 0x0300
RETURNINFO = struct.Struct('<4I256s')
UPTPRINTED = struct.Struct('<4I128s256s2I')
UPTUSERINFO = struct.Struct('<20I256s2I')

lock = threading.Lock()


def log(text):
	with lock, open(LOG, 'a') as f:
		f.write(time.strftime('%Y-%m-%d %H:%M:%S ') + text + '\n')


def cstr(b):
	return b.split(b'\0')[0].decode('utf-8', 'replace')


def peer_cwd(sock):
	pid = struct.unpack('3i', sock.getsockopt(socket.SOL_SOCKET, socket.SO_PEERCRED, 12))[0]
	return os.readlink('/proc/%d/cwd' % pid)


def compress(folder):
	files = [os.path.join(folder, n) for n in ('SVRUserInfo.dat', 'SVRSubInfo.ini')]
	if not all(map(os.path.isfile, files)):
		return False
	with zipfile.ZipFile(os.path.join(folder, 'UserInfo.cab'), 'w', zipfile.ZIP_DEFLATED) as z:
		for f in files:
			z.write(f, os.path.basename(f))
	return True


class Pipe(socketserver.StreamRequestHandler):
	def handle(self):
		division = self.rfile.readline().decode('utf-8', 'replace').strip()
		ok = division in ('COLLECTLOG', 'COLLECTLOG_ALL', 'DELSUBMANAGER')
		if division == 'COMPRESS':
			ok = compress(peer_cwd(self.connection))
		log('PIPE %s %s' % (division, 'OK' if ok else 'NG'))
		self.wfile.write(b'OK\n' if ok else b'NG\n')


def read(sock, n):
	data = b''
	while len(data) < n:
		part = sock.recv(n - len(data))
		if not part:
			break
		data += part
	return data


class SubManager(socketserver.BaseRequestHandler):
	def handle(self):
		s = self.request
		head = read(s, 12)
		if len(head) < 12:
			return
		size, ver, cmd = struct.unpack('<3I', head)
		body = head + read(s, min(size, 1 << 26) - 12)
		rcmd, ret, msg = PBC_RCMDID_RERRINFO, 1, 'bad packet'
		if ver != PBC_STRUCT_VER or len(body) < size:
			pass
		elif cmd == PBC_CMDID_UPTPRINTED and size >= UPTPRINTED.size:
			_, _, _, user, account, domain, n, reduce = UPTPRINTED.unpack_from(body)
			groups = struct.unpack_from('<%di' % n, body, UPTPRINTED.size) if size >= UPTPRINTED.size + 4 * n else None
			if groups is not None:
				rcmd, ret, msg = PBC_RCMDID_UPTPRINTED, 0, ''
				log('UPTPRINTED user=%d account=%s domain=%s groups=%s reduce=%d'
					% (user, cstr(account), cstr(domain), ','.join(map(str, groups)), reduce))
		elif cmd == PBC_CMDID_UPTUSERINFO and size >= UPTUSERINFO.size:
			f = UPTUSERINFO.unpack_from(body)
			rcmd, ret, msg = PBC_RCMDID_UPTUSERINFO, 0, ''
			log('UPTUSERINFO counts=%s key=%s useradd=%d domainuseradd=%d csv=%d bytes'
				% (','.join(map(str, f[3:20])), cstr(f[20]), f[21], f[22], size - UPTUSERINFO.size))
			with open(DIR + '/userinfo.csv', 'wb') as out:
				out.write(body[UPTUSERINFO.size:size])
		if ret:
			log('TCP cmd=0x%x ver=0x%x size=%d: %s' % (cmd, ver, size, msg))
		s.sendall(RETURNINFO.pack(RETURNINFO.size, PBC_STRUCT_VER, rcmd, ret, msg.encode()))
		# The sender may send more than it announced; read to its close.
		s.shutdown(socket.SHUT_WR)
		s.settimeout(5)
		try:
			while s.recv(4096):
				pass
		except OSError:
			pass


class Threading(socketserver.ThreadingMixIn):
	daemon_threads = True
	allow_reuse_address = True


class UnixServer(Threading, socketserver.UnixStreamServer):
	pass


class TcpServer(Threading, socketserver.TCPServer):
	pass


if __name__ == '__main__':
	os.makedirs(DIR, exist_ok=True)
	if os.path.exists(PIPE):
		os.unlink(PIPE)
	tcp = TcpServer(('127.0.0.1', PORT), SubManager)
	pipe = UnixServer(PIPE, Pipe)
	os.chmod(PIPE, 0o777)
	threading.Thread(target=tcp.serve_forever, daemon=True).start()
	log('started, pipe %s, port %d' % (PIPE, PORT))
	pipe.serve_forever()
