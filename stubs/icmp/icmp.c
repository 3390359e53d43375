/*
 * Stand-in for the Windows icmp.dll functions CPing imports (IcmpCreateFile, IcmpSendEcho,
 * IcmpCloseHandle), for Mono on Linux. Mapped by <dllmap> in pbcmainui.exe.config.
 * Sends a real ICMP echo request: an unprivileged ping socket where the kernel allows it
 * (net.ipv4.ping_group_range), else a raw socket (root).
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <poll.h>
#include <time.h>
#include <sys/socket.h>
#include <netinet/in.h>
#include <netinet/ip.h>
#include <netinet/ip_icmp.h>

struct icmp_handle { int fd, raw; unsigned short seq; };

/* ICMP_ECHO_REPLY as Windows lays it out. */
struct echo_reply {
	uint32_t Address, Status, RoundTripTime;
	uint16_t DataSize, Reserved;
	void *Data;
	struct { uint8_t Ttl, Tos, Flags, OptionsSize; uint8_t *OptionsData; } Options;
};

void *IcmpCreateFile(void)
{
	struct icmp_handle *h = calloc(1, sizeof *h);
	h->fd = socket(AF_INET, SOCK_DGRAM, IPPROTO_ICMP);
	if (h->fd < 0) {
		h->fd = socket(AF_INET, SOCK_RAW, IPPROTO_ICMP);
		h->raw = 1;
	}
	if (h->fd < 0) {
		free(h);
		return (void *)(intptr_t)-1;
	}
	return h;
}

int IcmpCloseHandle(struct icmp_handle *h)
{
	close(h->fd);
	free(h);
	return 1;
}

static uint16_t checksum(const uint8_t *p, int n)
{
	uint32_t sum = 0;
	for (; n > 1; p += 2, n -= 2)
		sum += p[0] | p[1] << 8;
	if (n)
		sum += p[0];
	while (sum >> 16)
		sum = (sum & 0xffff) + (sum >> 16);
	return ~sum;
}

static long now_ms(void)
{
	struct timespec t;
	clock_gettime(CLOCK_MONOTONIC, &t);
	return t.tv_sec * 1000 + t.tv_nsec / 1000000;
}

/* DestinationAddress is an IPv4 address in network byte order. Returns the number of replies. */
uint32_t IcmpSendEcho(struct icmp_handle *h, uint32_t DestinationAddress, const void *RequestData, short RequestSize,
	void *RequestOptions, void *ReplyBuffer, uint32_t ReplySize, uint32_t Timeout)
{
	uint8_t pkt[sizeof(struct icmphdr) + 65536], buf[sizeof pkt + 60];
	struct icmphdr *icmp = (struct icmphdr *)pkt;
	struct sockaddr_in to = { 0 }, from;
	struct echo_reply *reply = ReplyBuffer;
	uint16_t id = (uint16_t)getpid();
	long start = now_ms(), left;
	int len = sizeof *icmp + RequestSize;

	if (RequestSize < 0 || ReplySize < sizeof *reply + RequestSize + 8)
		return 0;
	memset(icmp, 0, sizeof *icmp);
	icmp->type = ICMP_ECHO;
	icmp->un.echo.id = htons(id);
	icmp->un.echo.sequence = htons(++h->seq);
	memcpy(pkt + sizeof *icmp, RequestData, RequestSize);
	icmp->checksum = checksum(pkt, len);
	to.sin_family = AF_INET;
	to.sin_addr.s_addr = DestinationAddress;
	if (sendto(h->fd, pkt, len, 0, (struct sockaddr *)&to, sizeof to) != len)
		return 0;

	while ((left = Timeout - (now_ms() - start)) > 0) {
		struct pollfd pfd = { h->fd, POLLIN, 0 };
		socklen_t fromlen = sizeof from;
		struct icmphdr *r;
		int n, hl = 0;
		if (poll(&pfd, 1, (int)left) <= 0)
			return 0;
		n = recvfrom(h->fd, buf, sizeof buf, 0, (struct sockaddr *)&from, &fromlen);
		if (n <= 0 || from.sin_addr.s_addr != DestinationAddress)
			continue;
		if (h->raw)
			hl = (buf[0] & 0x0f) * 4;
		if (n < hl + (int)sizeof *r)
			continue;
		r = (struct icmphdr *)(buf + hl);
		/* A ping socket's kernel sets the id itself; a raw socket sees every ICMP packet. */
		if (r->type != ICMP_ECHOREPLY || r->un.echo.sequence != htons(h->seq) || (h->raw && r->un.echo.id != htons(id)))
			continue;
		n -= hl + sizeof *r;
		if (n > (int)(ReplySize - sizeof *reply))
			n = ReplySize - sizeof *reply;
		memset(reply, 0, sizeof *reply);
		reply->Address = from.sin_addr.s_addr;
		reply->RoundTripTime = now_ms() - start;
		reply->DataSize = n;
		reply->Data = (uint8_t *)ReplyBuffer + sizeof *reply;
		reply->Options.Ttl = h->raw ? buf[8] : 0;
		memcpy(reply->Data, r + 1, n);
		return 1;
	}
	return 0;
}
